/*
 * Unity component whose DebugMode flag turns on ServerController's request and reply logging.
 */
using UnityEngine;

public class ServerView : MonoBehaviour
{
    public bool DebugMode;
}
