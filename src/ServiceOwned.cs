/*
 * Records a per-item ownership level as a string of single digits in PlayerPrefs. There is one
 * string per category (level, skin, inventory, attribute) and one character per member of that
 * category's enum. Each StoreList overload picks the key and string length for its category and
 * calls SetGetByte, which reads when value is -1 and writes a digit from 0 to 9 otherwise.
 * CheckPref first rebuilds any stored string shorter than its category as all zeros.
 * CompareItemWithServer replaces a whole string with the server's copy.
 */
using UnityEngine;
using System;

public class ServiceOwned : Service<ServiceOwned>
{
    //=============================
    // PUBLIC
    //=============================
    public int StoreList(OWN.TYPE type, int position, int value = -1)
    {
        string  pref_name   = string.Empty;
        int     qty         = 0;

        switch ( type )
        {
          case OWN.TYPE.LEVEL:
              pref_name = CTE.PPref.Str_OwnedLevel.ToString();
              qty       = Enum.GetValues( typeof( OWN.LEVEL ) ).Length;
              break;

          case OWN.TYPE.SKIN:
              pref_name = CTE.PPref.Str_OwnedSkin.ToString();
              qty       = Enum.GetValues( typeof( OWN.SKIN ) ).Length;
              break;

          case OWN.TYPE.INVENTORY:
              pref_name = CTE.PPref.Str_OwnedInventory.ToString();
              qty       = Enum.GetValues( typeof( OWN.INVENTORY ) ).Length;
              break;

          case OWN.TYPE.ATTRIBUTE:
              pref_name = CTE.PPref.Str_OwnedAttribute.ToString();
              qty       = Enum.GetValues( typeof( OWN.ATTRIBUTE ) ).Length;
              break;
        }
        return SetGetByte( pref_name, qty, position, value );
    }

    public int StoreList(OWN.INVENTORY sub, int value = -1)
    {
        string  pref_name   = CTE.PPref.Str_OwnedInventory.ToString();
        int     qty         = Enum.GetValues( typeof( OWN.INVENTORY ) ).Length;
        // The enum member's numeric value is the character index. A member numbered outside 0 to
        // count-1 hits the range error and returns 0.
        int     position    = (int)sub;
        return SetGetByte( pref_name, qty, position, value );
    }

    public int StoreList(OWN.LEVEL sub, int value = -1)
    {
        string  pref_name   = CTE.PPref.Str_OwnedLevel.ToString();
        int     qty         = Enum.GetValues( typeof( OWN.LEVEL ) ).Length;
        int     position    = (int)sub;
        return SetGetByte( pref_name, qty, position, value );
    }

    public int StoreList(OWN.ATTRIBUTE sub, int value = -1)
    {
        string  pref_name   = CTE.PPref.Str_OwnedAttribute.ToString();
        int     qty         = Enum.GetValues( typeof( OWN.ATTRIBUTE ) ).Length;
        int     position    = (int)sub;
        return SetGetByte( pref_name, qty, position, value );
    }

    public int StoreList(OWN.SKIN sub, int value = -1)
    {
        string  pref_name   = CTE.PPref.Str_OwnedSkin.ToString();
        int     qty         = Enum.GetValues( typeof( OWN.SKIN ) ).Length;
        int     position    = (int)sub;
        return SetGetByte( pref_name, qty, position, value );
    }

    public void CompareItemWithServer(CTE.OWN_TYPE type, string rx_value)
    {
        switch ( type )
        {
          case CTE.OWN_TYPE.LEVEL:
              Debug.Log( "* * * (ServiceOwned) REEDEM 'LEVEL' value: " + rx_value );
              // Stored as received, without checking length or digits. A string that is too short
              // is later reset to zeros by CheckPref.
              PlayerPrefs.SetString( CTE.PPref.Str_OwnedLevel.ToString(), rx_value );
              break;

          case CTE.OWN_TYPE.SKIN:
              Debug.Log( "* * * (ServiceOwned) REEDEM 'SKIN' value: " + rx_value );
              PlayerPrefs.SetString( CTE.PPref.Str_OwnedSkin.ToString(), rx_value );
              break;

          case CTE.OWN_TYPE.INVENTORY:
              Debug.Log( "* * * (ServiceOwned) REEDEM 'INVENTORY' value: " + rx_value );
              PlayerPrefs.SetString( CTE.PPref.Str_OwnedInventory.ToString(), rx_value );
              break;

          case CTE.OWN_TYPE.ATTRIBUTE:
              Debug.Log( "* * * (ServiceOwned) REEDEM 'ATTRIBUTE' value: " + rx_value );
              PlayerPrefs.SetString( CTE.PPref.Str_OwnedAttribute.ToString(), rx_value );
              break;
        }
    }

    //=============================
    // PRIVATE
    //=============================
    string CheckPref(string name, int qty)
    {
        string  list = string.Empty;

        if ( PlayerPrefs.HasKey( name ) )
        {
            list = PlayerPrefs.GetString( name );
        }

        // Example: with qty 4 and a stored "12", the result is "0000" and the old digits are lost.
        // A string of qty characters or more is kept whole.
        if ( list.Length < qty )
        {
            list = string.Empty;
            for ( int i = 0; i < qty; i++ )
            {
                list += "0";
            }
        }
        return list;
    }

    int SetGetByte(string name, int qty, int pos, int value = -1)
    {
        string  list = CheckPref( name, qty );

        // Both checks run before anything is written. An error returns 0, the same value an
        // unowned slot reads as.
        if ( pos < 0 || pos >= qty )
        {
            Debug.LogError( "# # # (STORE) SetGetByte POS out of range: " + name + " pos: " + pos.ToString() );
            return 0;
        }

        if ( value < -1 || value > 9 )
        {
            Debug.LogError( "# # # (STORE) SetGetByte VALUE out of range: " + name + " value: " + value.ToString() );
            return 0;
        }

        // A value of -1 means read; 0 to 9 writes that digit and returns it.
        if ( value != -1 )
        {
            return AuxSet( name, list, qty, pos, value );
        }
        return AuxGet( list, qty, pos );
    }

    int AuxSet(string name, string list, int qty, int pos, int value)
    {
        string  new_list = string.Empty;

        // Rebuilds the string to exactly qty characters, so a longer stored string is trimmed on
        // write. Example: list "1200", pos 2 and value 5 give "1250".
        for ( int i = 0; i < qty; i++ )
        {
            if ( i == pos )
            {
                new_list += value.ToString();
            }
            else if ( i < list.Length )
            {
                new_list += list[i].ToString();
            }
            else
            {
                new_list += "0";
            }
        }

        PlayerPrefs.SetString( name, new_list );
        return value;
    }

    int AuxGet(string list, int qty, int pos)
    {
        int     result = 0;

        if ( pos >= list.Length )
        {
            return 0;
        }

        // A non-digit character at the position reads as 0.
        if ( int.TryParse( list[pos].ToString(), out result ) )
        {
            return result;
        }
        return 0;
    }
}
