/*
 * A plain C# class holding a game id string and a read-only video zone name.
 */
using UnityEngine;

public class UnityAdsImplement {
    string gameId;
    readonly string unityVideoZone = "defaultZone";
}
