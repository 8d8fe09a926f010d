/*
 * Plain holder pairing a background texture with a description string.
 */
using UnityEngine;

public class videoDemoStruct {

	public Texture2D background;

	public string description;

}
