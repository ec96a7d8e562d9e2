/*
 * Component with no logic that holds a list of names and six textures, all assigned through public
 * fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureList : MonoBehaviour {
	public List<string> objectNames;

	public Texture2D highNormal;

	public Texture2D highGray;

	public Texture2D highPixel;

	public Texture2D lowNormal;

	public Texture2D lowGray;

	public Texture2D lowPixel;
}
