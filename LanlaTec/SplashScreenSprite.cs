/*
 * Shows a texture on a four-vertex quad sized from screen pixels and cycles through named frame
 * animations. Playing an animation (InternalPlayAnim) resets the counters, measures how many world
 * units one screen pixel spans at the object's depth, rebuilds the material and mesh, and shows
 * frame 0; FixedUpdate then advances frames at the animation's fps, counts loops and, when an
 * animation ends, starts the next queued one or stops. Setters for pixelPerfect, workingWidth,
 * pixelOffSet, aligment and previewImage rebuild the mesh or restart the current animation so
 * changes show at once. With pixelPerfect off, quad size is rescaled from a reference working
 * width to the real view width.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LanlaTec
{
	[RequireComponent(typeof(MeshFilter))]
	[RequireComponent(typeof(MeshRenderer))]
	class SplashScreenSprite : MonoBehaviour
	{
		/**
     	Delegate fired when an animation has ended. 
     	**/	public delegate void OnAnimationComplete (SplashScreenSpriteAnimation animation);

		/// <summary>
		/// Fired after the final loop of an animation ends, before the queue is checked.
		/// </summary>
		public OnAnimationComplete onAnimationComplete;
		/**
     	Delegate fired once when a new frame is rendered. 
     	**/	public delegate void OnNextFrame (SplashScreenSpriteAnimation animation);

		/// <summary>
		/// Fired on every frame tick, including the tick that ends the animation.
		/// </summary>
		public OnNextFrame onNextFrame;

		[SerializeField]
		private bool _pixelPerfect = true;

		public bool pixelPerfect {
			get { return _pixelPerfect; }
			set {
				// The mesh is rebuilt only when the flag changes; switching to true also copies
				// the view width into workingWidth, whose setter rebuilds the mesh again.
				bool oldPixelPerFectValue = _pixelPerfect;
				_pixelPerfect = value;
				
				if (value != oldPixelPerFectValue) {
					GetComponent<MeshFilter> ().mesh = UpdatePlaneMesh ();			
				}
				
				if (value) {										
					var viewSize = GetMainGameViewSize ();			
					workingWidth = (int)viewSize.x;
				}
			}
		}

		[SerializeField]
		private int _workingWidth = 1024;

		public int workingWidth {
			get{ return _workingWidth;}
			set{ _workingWidth = value; GetComponent<MeshFilter> ().mesh = UpdatePlaneMesh ();}
		}

		[SerializeField]
		private Vector2 _pixelOffSet = Vector2.zero;

		public Vector2 pixelOffSet {
			get { return _pixelOffSet; }
			set {
				_pixelOffSet = value;
				GetComponent<MeshFilter> ().mesh = UpdatePlaneMesh ();
			}
		}

		[SerializeField]
		private SpriteAligment _aligment = SpriteAligment.MIDDLE_CENTER;

		public SpriteAligment aligment {
			get{ return _aligment; }
			set {
				_aligment = value;
				
				// Replaying rebuilds the mesh for the new alignment, which also restarts the
				// animation at frame 0 with its loop count reset.
				if (currentAnimation != null) {
					InternalPlayAnim (currentAnimation);
				}
			}
		}

		public bool isPlaying {
			get { return _isPlaying; }
		}

		public Camera renderCamera;

		/// <summary>
		/// World size of one screen pixel at the sprite's depth, set by SetCamera.
		/// </summary>
		private float worldUnitsPerScreenPixel;
		private bool _isPlaying;

		/// <summary>
		/// Queue of animations to play next; its front starts when the current one ends.
		/// </summary>
		private List<SplashScreenSpriteAnimation> _animationsToPlay;

		private List<SplashScreenSpriteAnimation> animationsToPlay {
			get {
		
				if (_animationsToPlay == null) {
					_animationsToPlay = new List<SplashScreenSpriteAnimation> ();
				}
		
				return _animationsToPlay;
			}
		}

		/// <summary>
		/// Completed passes through the current animation's frames, compared with its loop setting.
		/// </summary>
		private int loopCount;

		[SerializeField]
		private Texture2D _previewImage;

		public Texture2D previewImage {
			get{ return _previewImage; }
			set {
		
				var oldValue = _previewImage;
		
				// A one-frame animation with fps 0 is built and played before the field is stored;
				// fps 0 makes the frame delay infinite, so FixedUpdate never advances it. Null or
				// the same texture starts nothing.
				if (value != oldValue && value != null) {
					currentAnimation = new SplashScreenSpriteAnimation ();
					currentAnimation.frames.Add (value);
					currentAnimation.fps = 0;
					currentAnimation.name = "reload_preview_image";
					InternalPlayAnim (currentAnimation);
				}
		
		
				_previewImage = value;
			}
		}

		[SerializeField]
		private List<SplashScreenSpriteAnimation> _animations;

		public List<SplashScreenSpriteAnimation> SplashScreenSpriteAnimations {
			get {
		
				if (_animations == null) {
					_animations = new List<SplashScreenSpriteAnimation> ();
				}
		
				return _animations;
			}
		}

		private SplashScreenSpriteAnimation currentAnimation;

		private int _currentFrame;

		public int currentFrame {
			get { return _currentFrame; }
			set {
				// Clamps into range: with 3 frames, 5 becomes 2 and -1 becomes 0; ignored when no
				// animation or no frames exist.
				if (currentAnimation != null && currentAnimation.frames.Count > 0) {		
					var v = value;
					if (v < 0) {
						v = 0;		
					}
					if (v >= currentAnimation.frames.Count) {
						v = currentAnimation.frames.Count - 1;	
					}
					_currentFrame = v;
					UpdateTexture ();
				}
			}
		}

		/// <summary>
		/// Time gathered since the last frame change.
		/// </summary>
		private float elapsedTime;

		private void Start ()
		{
	
			// Only in play mode; flagged animations start in list order, and since PlayAnimation
			// replaces what is playing, the last flagged one keeps running.
			if (Application.isPlaying && SplashScreenSpriteAnimations != null && SplashScreenSpriteAnimations.Count > 0) {
				for (int i = 0; i < SplashScreenSpriteAnimations.Count; i++) {
			
					if (SplashScreenSpriteAnimations [i].initWithThis) {
						PlayAnimation (SplashScreenSpriteAnimations [i].name);
					}
			
				}
		
			}
	
		}

		private void SetCamera (Camera c)
		{
			// A plane through the camera facing its forward axis gives the object's depth in front
			// of the camera.
			var plane = new Plane (c.transform.forward, c.transform.position);
			float dist = plane.GetDistanceToPoint (this.transform.position);	
			// World distance between two screen points one pixel apart at that depth; quad size
			// and offset are multiplied by it so one texture pixel spans one screen pixel before
			// pixelScale.
			worldUnitsPerScreenPixel = Vector3.Distance (c.ScreenToWorldPoint (new Vector3 (0, 1, dist)), c.ScreenToWorldPoint (new Vector3 (0, 0, dist)));
		}

		private void UpdateTexture ()
		{
			// The index must lie within frames; FixedUpdate skips this call on the tick where the
			// index has run one past the end.
			renderer.sharedMaterial.mainTexture = currentAnimation.frames [_currentFrame];
		}
	
		/**
     	Pauses the current animation.
     	**/
		public void Pause ()
		{
			this._isPlaying = false;	
		}
	
		/**
     	Resumes the current animation.
     	**/
		public void Resume ()
		{
			this._isPlaying = true;	
		}

		private void FixedUpdate ()
		{
	
			if (currentAnimation != null && _isPlaying) {
				bool wasThisLastFrameInLoop = false;
				// Example: fps 10 gives a 0.1 s delay; with a 0.02 s fixed step the frame advances
				// every fifth call. Subtracting the delay instead of zeroing carries leftover time
				// forward.
				float delay = 1f / currentAnimation.fps;			
				elapsedTime += Time.fixedDeltaTime;
				if (elapsedTime >= delay) {	
					elapsedTime -= delay;	
					int previousFrame = _currentFrame;
					_currentFrame++;	
					// With loop 2 and 3 frames, the first wrap makes loopCount 1 and restarts at
					// frame 0; the second makes it 2 and ends the animation with _currentFrame
					// left at 3. A loop of 0 or less wraps forever.
					if (_currentFrame >= currentAnimation.frames.Count) {
						if (currentAnimation.loop > 0) {
							if (++loopCount >= currentAnimation.loop) {
								wasThisLastFrameInLoop = true;	
							} else {
								_currentFrame = 0;			
							}						
						} else {					
							_currentFrame = 0;	
						}
					}		
			
					if (onNextFrame != null) {
						onNextFrame (currentAnimation);
					}
			
			
					if (!wasThisLastFrameInLoop) {
				
						// A one-frame looping animation goes 0 to 1 and back to 0, so the texture
						// is not reassigned.
						if (previousFrame != _currentFrame) {
							UpdateTexture ();
						}
				
					} else {
				
						if (onAnimationComplete != null) {
							onAnimationComplete (currentAnimation);
						}
				
						// With an empty queue the sprite stops and keeps showing the last texture.
						if (animationsToPlay.Count > 0) {
							InternalPlayAnim (animationsToPlay [0]);
						} else {
							currentAnimation = null;
							_isPlaying = false;
						}
					}
				}
			}	
	
		}
	
		/**
     	Plays an animation with the given name. If there is an animation playing, it's replaced with the new one. 
     	**/
		public bool PlayAnimation (string animationName)
		{
			// The queue is replaced first, so queued animations are dropped even when no name
			// matches and false is returned. Only the first animation with a matching name is
			// played.
			_animationsToPlay = new List<SplashScreenSpriteAnimation> ();
			for (int i = 0; i < SplashScreenSpriteAnimations.Count; i++) {
				if (SplashScreenSpriteAnimations [i].name == animationName) {
					animationsToPlay.Add (SplashScreenSpriteAnimations [i]);
					InternalPlayAnim (_animationsToPlay [0]);
					return true;
				}	
			}	
			
			return false;
		}	
	
		/**
     	Sets an animation to be played after the current one has been completed.
     	**/
		public bool PlayAnimationQueue (string animationName)
		{
			// Appends the first match; the same animation may be queued more than once. It starts
			// only when a playing animation ends in FixedUpdate, which does nothing while
			// currentAnimation is null.
			for (int i = 0; i < SplashScreenSpriteAnimations.Count; i++) {
				if (SplashScreenSpriteAnimations [i].name == animationName) {
					animationsToPlay.Add (SplashScreenSpriteAnimations [i]);					
					return true;
				}	
			}
			return false;
		}
	
		/**
     	Returns the animation that it's currently playing. 
     	**/
		public SplashScreenSpriteAnimation GetCurrentAnimation ()
		{
			return currentAnimation;
		}

		private void InternalPlayAnim (SplashScreenSpriteAnimation anim)
		{	
	
			// Removes the first queued reference to anim so the front is the next to play; an anim
			// not in the queue leaves it unchanged.
			animationsToPlay.Remove (anim);
	
			loopCount = 0;					
			currentAnimation = anim;	
			_currentFrame = 0;
			elapsedTime = 0;
			if (renderCamera == null) {
				renderCamera = Camera.mainCamera;
			}
			// Must precede CreatePoly because the mesh size is multiplied by
			// worldUnitsPerScreenPixel.
			SetCamera (renderCamera);
			CreatePoly ();
			UpdateTexture ();
			_isPlaying = true;
		}

		private void CreatePoly ()
		{
		
			if (this.gameObject.GetComponent<MeshFilter> () == null) {
				this.gameObject.AddComponent<MeshFilter> ();
			}
		
			if (this.gameObject.GetComponent<MeshRenderer> () == null) {		
				this.gameObject.AddComponent<MeshRenderer> ();
			}
		
			// A new alpha-blended material is created on every play.
			renderer.material = new Material (Shader.Find ("Particles/Alpha Blended"));			
			renderer.sharedMaterial.color = new Color (0.5f, 0.5f, 0.5f, 1);
			GetComponent<MeshFilter> ().mesh = UpdatePlaneMesh ();
		}

		private Mesh UpdatePlaneMesh ()
		{
			
			// With nothing playing but a preview texture set, it is wrapped in a one-frame
			// animation and played; InternalPlayAnim calls back here through CreatePoly, but
			// currentAnimation is set by then, so the recursion stops after one level.
			if (currentAnimation == null && previewImage != null) {
				currentAnimation = new SplashScreenSpriteAnimation ();
				currentAnimation.frames.Add (previewImage);
				currentAnimation.fps = 0;
				currentAnimation.name = "reload_preview_image";
				InternalPlayAnim (currentAnimation);
			}
			
			if (currentAnimation == null) {
				// Null leaves the MeshFilter without a mesh, as when SplashScreen sets
				// pixelPerfect and workingWidth before previewImage.
				return null;		
			}
			
			if (currentAnimation.frames [_currentFrame] == null) {
				return null;		
			}
			
			
			// Texture size in pixels turned into world units.
			float width = currentAnimation.frames [_currentFrame].width * worldUnitsPerScreenPixel;
			float height = currentAnimation.frames [_currentFrame].height * worldUnitsPerScreenPixel;		
			
			
			var mesh = new Mesh ();
			float middle = 0.5f;
			float end = 1;
			float zero = 0;
			float pixelScale = 1;
			Vector2 viewSize;
			if (!pixelPerfect) {
				viewSize = GetMainGameViewSize ();				
				// Example: a 960-wide view with workingWidth 480 gives pixelScale 2, so a
				// 100-pixel-wide texture covers 200 screen pixels.
				pixelScale = viewSize.x / (_workingWidth * 1f);			
			}
			Vector2 fixedOffset = new Vector2 (pixelOffSet.x * worldUnitsPerScreenPixel * pixelScale, pixelOffSet.y * worldUnitsPerScreenPixel * pixelScale);			
			
			Vector3[] vertices = new Vector3[4];
			// Vertex order is the same for every alignment: 0 top-right, 1 bottom-right, 2
			// top-left, 3 bottom-left, matching the uvs below. Alignment sets where the local
			// origin lies: centred spans ±half size, LEFT puts it on the left edge (x from 0 to
			// width), RIGHT on the right edge, BOTTON on the bottom edge (y from 0 to height), TOP
			// on the top edge.
			if (aligment == SpriteAligment.MIDDLE_CENTER) {
				vertices [0] = new Vector3 (fixedOffset.x + middle * width * pixelScale, fixedOffset.y + middle * height * pixelScale, 0);
				vertices [1] = new Vector3 (fixedOffset.x + middle * width * pixelScale, fixedOffset.y + middle * -1 * height * pixelScale, 0);
				vertices [2] = new Vector3 (fixedOffset.x + middle * -1 * width * pixelScale, fixedOffset.y + middle * height * pixelScale, 0);
				vertices [3] = new Vector3 (fixedOffset.x + middle * -1 * width * pixelScale, fixedOffset.y + middle * -1 * height * pixelScale, 0);
			} else if (aligment == SpriteAligment.MIDDLE_LEFT) {
				vertices [0] = new Vector3 (fixedOffset.x + end * width * pixelScale, fixedOffset.y + middle * height * pixelScale, 0);
				vertices [1] = new Vector3 (fixedOffset.x + end * width * pixelScale, fixedOffset.y + middle * -1 * height * pixelScale, 0);
				vertices [2] = new Vector3 (fixedOffset.x + zero * -1 * width * pixelScale, fixedOffset.y + middle * height * pixelScale, 0);
				vertices [3] = new Vector3 (fixedOffset.x + zero * -1 * width * pixelScale, fixedOffset.y + middle * -1 * height * pixelScale, 0);
			} else if (aligment == SpriteAligment.MIDDLE_RIGHT) {
				vertices [0] = new Vector3 (fixedOffset.x + zero * width * pixelScale, fixedOffset.y + middle * height * pixelScale, 0);
				vertices [1] = new Vector3 (fixedOffset.x + zero * width * pixelScale, fixedOffset.y + middle * -1 * height * pixelScale, 0);
				vertices [2] = new Vector3 (fixedOffset.x + end * -1 * width * pixelScale, fixedOffset.y + middle * height * pixelScale, 0);
				vertices [3] = new Vector3 (fixedOffset.x + end * -1 * width * pixelScale, fixedOffset.y + middle * -1 * height * pixelScale, 0);
			} else if (aligment == SpriteAligment.BOTTON_CENTER) {
				vertices [0] = new Vector3 (fixedOffset.x + middle * width * pixelScale, fixedOffset.y + end * height * pixelScale, 0);
				vertices [1] = new Vector3 (fixedOffset.x + middle * width * pixelScale, fixedOffset.y + zero * -1 * height * pixelScale, 0);
				vertices [2] = new Vector3 (fixedOffset.x + middle * -1 * width * pixelScale, fixedOffset.y + end * height * pixelScale, 0);
				vertices [3] = new Vector3 (fixedOffset.x + middle * -1 * width * pixelScale, fixedOffset.y + zero * -1 * height * pixelScale, 0);
			} else if (aligment == SpriteAligment.BOTTON_LEFT) {
				vertices [0] = new Vector3 (fixedOffset.x + end * width * pixelScale, fixedOffset.y + end * height * pixelScale, 0);
				vertices [1] = new Vector3 (fixedOffset.x + end * width * pixelScale, fixedOffset.y + zero * -1 * height * pixelScale, 0);
				vertices [2] = new Vector3 (fixedOffset.x + zero * -1 * width * pixelScale, fixedOffset.y + end * height * pixelScale, 0);
				vertices [3] = new Vector3 (fixedOffset.x + zero * -1 * width * pixelScale, fixedOffset.y + zero * -1 * height * pixelScale, 0);
			} else if (aligment == SpriteAligment.BOTTON_RIGHT) {
				vertices [0] = new Vector3 (fixedOffset.x + zero * width * pixelScale, fixedOffset.y + end * height * pixelScale, 0);
				vertices [1] = new Vector3 (fixedOffset.x + zero * width * pixelScale, fixedOffset.y + zero * -1 * height * pixelScale, 0);
				vertices [2] = new Vector3 (fixedOffset.x + end * -1 * width * pixelScale, fixedOffset.y + end * height * pixelScale, 0);
				vertices [3] = new Vector3 (fixedOffset.x + end * -1 * width * pixelScale, fixedOffset.y + zero * -1 * height * pixelScale, 0);
			} else if (aligment == SpriteAligment.TOP_CENTER) {
				vertices [0] = new Vector3 (fixedOffset.x + middle * width * pixelScale, fixedOffset.y + zero * height * pixelScale, 0);
				vertices [1] = new Vector3 (fixedOffset.x + middle * width * pixelScale, fixedOffset.y + end * -1 * height * pixelScale, 0);
				vertices [2] = new Vector3 (fixedOffset.x + middle * -1 * width * pixelScale, fixedOffset.y + zero * height * pixelScale, 0);
				vertices [3] = new Vector3 (fixedOffset.x + middle * -1 * width * pixelScale, fixedOffset.y + end * -1 * height * pixelScale, 0);
			} else if (aligment == SpriteAligment.TOP_LEFT) {
				vertices [0] = new Vector3 (fixedOffset.x + end * width * pixelScale, fixedOffset.y + zero * height * pixelScale, 0);
				vertices [1] = new Vector3 (fixedOffset.x + end * width * pixelScale, fixedOffset.y + end * -1 * height * pixelScale, 0);
				vertices [2] = new Vector3 (fixedOffset.x + zero * -1 * width * pixelScale, fixedOffset.y + zero * height * pixelScale, 0);
				vertices [3] = new Vector3 (fixedOffset.x + zero * -1 * width * pixelScale, fixedOffset.y + end * -1 * height * pixelScale, 0);
			} else if (aligment == SpriteAligment.TOP_RIGHT) {
				vertices [0] = new Vector3 (fixedOffset.x + zero * width * pixelScale, fixedOffset.y + zero * height * pixelScale, 0);
				vertices [1] = new Vector3 (fixedOffset.x + zero * width * pixelScale, fixedOffset.y + end * -1 * height * pixelScale, 0);
				vertices [2] = new Vector3 (fixedOffset.x + end * -1 * width * pixelScale, fixedOffset.y + zero * height * pixelScale, 0);
				vertices [3] = new Vector3 (fixedOffset.x + end * -1 * width * pixelScale, fixedOffset.y + end * -1 * height * pixelScale, 0);
			} else {
				vertices [0] = new Vector3 (fixedOffset.x + middle * width * pixelScale, fixedOffset.y + middle * height * pixelScale, 0);
				vertices [1] = new Vector3 (fixedOffset.x + middle * width * pixelScale, fixedOffset.y + middle * -1 * height * pixelScale, 0);
				vertices [2] = new Vector3 (fixedOffset.x + middle * -1 * width * pixelScale, fixedOffset.y + middle * height * pixelScale, 0);
				vertices [3] = new Vector3 (fixedOffset.x + middle * -1 * width * pixelScale, fixedOffset.y + middle * -1 * height * pixelScale, 0);
			}			
			
			
			// Each uv matches its vertex corner, so the texture is shown upright and unmirrored.
			Vector2[] uvs = new Vector2[] { new Vector2 (1, 1), new Vector2 (1, 0), new Vector2 (0, 1), new Vector2 (0, 0) };			
			// Two triangles, (0,1,2) and (2,1,3), share the edge between vertices 1 and 2.
			int[] tri = new int[]{ 0, 1, 2, 2, 1, 3 };					
			
			mesh.vertices = vertices;
			mesh.uv = uvs;
			mesh.triangles = tri;
			return mesh;			
		}

		public static Vector2 GetMainGameViewSize ()
		{
			// In the editor, the Game view size is read through a non-public static method found
			// by reflection; in a player the editor type is absent and the screen size is used.
			System.Type T = System.Type.GetType ("UnityEditor.GameView,UnityEditor");
			if (T == null) {
				return new Vector2 (Screen.width, Screen.height);
			}
			System.Reflection.MethodInfo GetSizeOfMainGameView = T.GetMethod ("GetSizeOfMainGameView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
			System.Object Res = GetSizeOfMainGameView.Invoke (null, null);
			return (Vector2)Res;
		}
	}
}
