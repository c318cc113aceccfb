/*
 * Unity component whose public strings (a PHP page URL, player name and player data) are editable
 * in the Inspector.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class readPHP : MonoBehaviour
{
    public string postDataURL = "http://scores.example/lecture.php";
    public string Playername;
    public string Playerdata;

    void Start()
    {


    }


}
