/*
 * Downloads a JSON feed of games from the URL in the assigned CrossPromotion_Database, picks a
 * random entry that is not this game, then downloads its image and shows it in the panel with its
 * price and color. Start launches LoadCrossPromotion, which passes the chosen entry through
 * ProcessGame to the ShowCrossPromotion coroutine. The picked entry stays in crossPromotion_JSON,
 * and OpenPlatformStore later reads it for the store link. CrossPromotion_Finished becomes true
 * when the download fails, no entry is found, or the panel is closed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System.Globalization;

/// <summary>
/// Holds one feed entry's string fields, which GetGame copies from the matching JSON keys.
/// </summary>
public class CrossPromotion_Game
{
    public string name;
    public string image_url;
    public string play_store_ID;
    public string app_store_ID;
    public string hexColor;
    public string price;
    public string id;
}

public class CrossPromotion : MonoBehaviour
{
    [Header("")]
    [Header("Do not change:")]
    [Header("Frame")]
    public CrossPromotion_Database crossPromotion_Database;

    public GameObject Panel_CrossPromotion;
    public Image Image_Background;
    public Text Text_Corner;
    public Image Image_Tag;
    public Image Image_Frame;

    public bool CrossPromotion_Finished;

    /// <summary>
    /// GetGame reuses this one instance for every pick, and OpenPlatformStore reads whatever it
    /// held last.
    /// </summary>
    private CrossPromotion_Game crossPromotion_JSON = new CrossPromotion_Game();

    void Start()
    {
        StartCoroutine(LoadCrossPromotion());
    }

    public IEnumerator LoadCrossPromotion()
    {

        Debug.Log("Initilize Cross Promotion...");

        UnityWebRequest jsonWWW = UnityWebRequest.Get(crossPromotion_Database.jsonRawURL);

        yield return jsonWWW.Send();

        // On a network error no game is chosen, so the flag is set here and the panel is not
        // touched.
        if (jsonWWW.isError)
        {
            Debug.Log("ERROR: " + jsonWWW.error);
            CrossPromotion_Finished = true;
        }
        //NO ERROR FOUND
        else
        {
            string jsonString = jsonWWW.downloadHandler.text;
            CrossPromotion_Game game = GetGame(jsonString);

            if (game != null)
                ProcessGame(game);
            else
            {
                Debug.LogWarning("Game is null!");
                CrossPromotion_Finished = true;
            }
        }
        jsonWWW.Dispose();

    }

    CrossPromotion_Game GetGame(string jsonString)
    {
        JSONNode jsonNodeDic = JSONNode.Parse(jsonString);
        JSONNode RandomNode;
        // Random.Range with ints excludes its upper bound, so with Count 5 MaxGames is 4 and the
        // drawn key runs from game0 to game3.
        int MaxGames = jsonNodeDic.Count - 1;
        bool repeat = true;

        while (repeat)
        {
            int percentageValue = UnityEngine.Random.Range(0, 100);

            // Values run from 0 to 99, so a percentage of 50 picks newGame on draws 0 to 49, half
            // of them.
            if (percentageValue < crossPromotion_Database.percentage)
            {
                RandomNode = jsonNodeDic["newGame"];
            }
            else
            {
                int GameRandomNumber = UnityEngine.Random.Range(0, MaxGames);
                string jsonKey = "game" + GameRandomNumber.ToString();
                RandomNode = jsonNodeDic[jsonKey];
            }

            if (RandomNode != null)
            {
                crossPromotion_JSON.name = RandomNode["name"].Value;
                crossPromotion_JSON.image_url = RandomNode["image"].Value;
                crossPromotion_JSON.play_store_ID = RandomNode["playStoreID"].Value;
                crossPromotion_JSON.app_store_ID = RandomNode["appStoreID"].Value;
                crossPromotion_JSON.hexColor = RandomNode["hexColor"].Value;
                crossPromotion_JSON.price = RandomNode["price"].Value;
                crossPromotion_JSON.id = RandomNode["id"].Value;

                // An entry whose id matches this game's own id is skipped and the loop draws
                // again; only a missing node ends the loop, returning null.
                if (crossPromotion_JSON.id != crossPromotion_Database.gameID.ToString())
                {
                    return crossPromotion_JSON;
                }

            }
            else
            {
                repeat = false;
            }
        }

        return null;


    }

    void ProcessGame(CrossPromotion_Game game)
    {
        StartCoroutine(ShowCrossPromotion(game.image_url, game.price, game.hexColor));
    }

    IEnumerator ShowCrossPromotion(string url, string price_tag, string hexColor)
    {

        //Load Image
        UnityWebRequest image = UnityWebRequest.GetTexture(url);
        yield return image.Send();

        if (image.isError)
        {
            Debug.Log(image.error);
        }
        else
        {
            //Convert downloaded texture to a sprite
            Texture2D texture = ((DownloadHandlerTexture)image.downloadHandler).texture;
            // A pivot of (0,0) puts the sprite's origin at the texture's lower-left corner.
            Image_Background.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        }

        //Set Text and Color
        Text_Corner.text = price_tag;
        Image_Tag.color = HexColor_Parser(hexColor);
        Image_Frame.color = HexColor_Parser(hexColor);
        image.Dispose();
    }

    public void OpenPlatformStore()
    {


        Application.OpenURL("market://details?id=" + crossPromotion_JSON.play_store_ID);

    }

    public void CloseCrossPromotion()
    {
        CrossPromotion_Finished = true;
        Panel_CrossPromotion.SetActive(false);
    }

    /// <summary>
    /// Reads the first six characters as RRGGBB with no leading #, so FF8000 gives 255,128,0 at
    /// full alpha; shorter or non-hex input throws.
    /// </summary>
    public Color HexColor_Parser(string hex)
    {

        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }
}
