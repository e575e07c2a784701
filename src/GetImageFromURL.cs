using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//USE COMO: <CADA IMAGEM DE OUTRO APP PODE TER UM SCRIPT PARA ELA COM CHAMADA DIFERENTE>
public class GetImageFromURL : MonoBehaviour
{
    private bool done = false;

    public string AppNameExemplo;     
     
    void Update()
    {
        //<ESPERA PARA CARREGAR AS INFORMAÇÕES DE PROMO DO JSON E SÒ ENTAO CARREGA AS IMAGENS>
        if (!done && INTRASERVICE.Ajax_IsReady())
        {
            StartCoroutine("GetImage");
            done = true;
        }
    }
     
    // -------- ABRE ICON DE OUTRO APP PARA COLOCAR AQUI ---------
    IEnumerator GetImage()
    {
        Dictionary<string, CTE.APP_INFO_STRUCT> app_info = INTRASERVICE.GetAppPromoInfo();
        // Throws KeyNotFoundException if AppNameExemplo is not a key in the promo info.
        string url = app_info[AppNameExemplo].url_icon;
        WWW www = new WWW( url );
        yield return www;
         
        Renderer renderer = GetComponent<Renderer>();
        // Needs a Renderer on this GameObject.
        if (www.error == null) renderer.material.mainTexture = www.texture;
        www.Dispose();
    }
}
