/*
 * Serializable record holding the four text fields of a story submission.
 */
using UnityEngine;
using System;

[System.Serializable]
public class submitJSON
{
    public string name;
    public string surname;
    public string contact_me;
    public string my_story;
}
