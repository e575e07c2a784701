/// <summary>
/// Owned items: TYPE names each list (as CTE.OWN_TYPE), and each item enum gives the positions
/// ServiceOwned keeps in that list.
/// </summary>
public class OWN
{
    public enum TYPE { LEVEL, SKIN, INVENTORY, ATTRIBUTE }

    public enum LEVEL { Cave }
    public enum SKIN { Skin1, Skin2, Skin3 }
    public enum INVENTORY { Sonar }
    public enum ATTRIBUTE { Speed }
}
