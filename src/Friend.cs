/*
 * Holds a friend's name and numeric id, with no behaviour.
 */
using UnityEngine;

public class Friend : MonoBehaviour {

    string FriendName;
    int FriendID;

}
