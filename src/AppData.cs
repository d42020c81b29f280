/*
 * Publishes appStoreID through a static instance set in Awake; the last object to wake replaces
 * it.
 */
using UnityEngine;

public class AppData : MonoBehaviour {

    public static AppData instance;
    public string appStoreID;

    public void Awake()
    {
        instance = this;
    }
}
