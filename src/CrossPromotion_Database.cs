/*
 * Settings asset: this game's id, the feed URL, and the newGame chance.
 */
using UnityEngine;

public class CrossPromotion_Database : ScriptableObject
{
    public int gameID;
    public string jsonRawURL = string.Empty;
    public int percentage = 50;
}
