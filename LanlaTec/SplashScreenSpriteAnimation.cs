/*
 * Serializable settings for one sprite animation: a name to play it by, ordered frames, frames per
 * second, loop count (0 or less loops forever) and an auto-start flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LanlaTec
{
	
	[Serializable]	
	class SplashScreenSpriteAnimation
	{
	
		[SerializeField]
		public string name;
	
		[SerializeField]
		private List<Texture2D> _frames;

		[SerializeField]
		public int fps;	
			
		[SerializeField]
		public int loop;	
		
		[SerializeField]
		public bool initWithThis;
	
		public List<Texture2D> frames {
			get {
		
				if (_frames == null) {
					_frames = new List<Texture2D> ();
				}
		
				return _frames;
			}
			set{ _frames = value; }
		}
	}
}
