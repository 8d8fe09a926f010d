/*
 * Serializable shapes that JsonUtility fills from the video list response: a page with paging
 * fields, its videos and their image URLs.
 */
using UnityEngine;
using System;


[System.Serializable]
public class videoList
{
	public string next_page_url;
	public int last_page;
	public Video[] data;
}

[System.Serializable]
public class Video
{
	public string title;
	public string description;
	public string video_url;
	public Images images;
}

[System.Serializable]
public class Images
{
	public string full;
	public string thumb;
}
