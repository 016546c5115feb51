/*
 * Plays a scripted scene from a table of hashtables. Start creates a sprite object and a text
 * object for each entry under "initial", then queues each entry under "steps" in order. Each
 * frame, Update calls executeAnimations, which advances the active steps and keeps only those not
 * yet done. When none remain, Update takes the next queued step, or every sub-step of an "actions"
 * group, resets the shared step timer and hands each one to startAnimation. startAnimation
 * resolves the target object, converts its target position with calculatePosition and records the
 * start position that move interpolates from, so a step or group begins only after the whole
 * previous one has finished.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Hash = Boo.Lang.Hash;

[System.Serializable]
public class test : MonoBehaviour
{
	public Sprite spr;
	/// <summary>
	/// Scene bounds read from the objects named left, right, top and bottom. left also serves as
	/// the not-yet-loaded flag in calculatePosition.
	/// </summary>
	private float left;
	private float right;
	private float top;
	private float bottom;
	private float ownTime;
	/// <summary>
	/// Steps not yet started, in script order. Start fills this list and Update takes steps from
	/// the front with Shift.
	/// </summary>
	private Array noActives;
	/// <summary>
	/// Steps started and not yet finished. executeAnimations replaces this list each frame with the
	/// steps that must keep running, and Update starts a new step only when it is empty.
	/// </summary>
	private Array actives;
	/// <summary>
	/// Value of myTime.time when the current step or group was taken from the queue.
	/// </summary>
	private float actionInitTime;
	/// <summary>
	/// Seconds since the current step or group started, summed from myTime.deltaTime. Every active
	/// step reads this one value, so the steps of a group all measure from the same start.
	/// </summary>
	private float actionInitOwn;
	private bool idle = true;
	
	/// <summary>
	/// Scene script. Each "initial" entry gives an id that becomes the GameObject name, a sprite
	/// resource path, a position whose x and y pass through calculatePosition while z is used as
	/// is, and named animations passed to animationManager.config. Each "steps" entry names an
	/// object by id and an action (wait, move, animation, waitAnimation or say) plus the keys that
	/// action reads: time in seconds, flip, position, subanimation, animation or text.
	/// Alternatively, an entry holds an "actions" array whose steps start together.
	/// </summary>
	public Hashtable data = new Hash {
		{ "initial", new Hash[] {
			new Hash {
				{ "id", "combined" },
				{ "sprite", "Conjunto/Ostiazas0000" },
				{ "position", new Hash { { "x", 300 }, { "y", 300 }, { "z", -10 } } },
				{ "animations", new Hash {
					{ "talk", new Hash {
						{ "loop", true },
						{ "speed", 8 },
						{ "frames", new Hash[] {
							new Hash { { "path", "Conjunto/Ostiazas0000" } },
							new Hash { { "path", "Conjunto/Ostiazas0001" } },
							new Hash { { "path", "Conjunto/Ostiazas0002" } },
							new Hash { { "path", "Conjunto/Ostiazas0003" } },
							new Hash { { "path", "Conjunto/Ostiazas0004" } },
							new Hash { { "path", "Conjunto/Ostiazas0005" } },
							new Hash { { "path", "Conjunto/Ostiazas0006" } },
							new Hash { { "path", "Conjunto/Ostiazas0007" } },
							new Hash { { "path", "Conjunto/Ostiazas0008" } },
							new Hash { { "path", "Conjunto/Ostiazas0009" } }
						} }
					} }
				} }
			},
			new Hash {
				{ "id", "man" },
				{ "sprite", "Hombre/MaridoCaminado0000" },
				{ "position", new Hash { { "x", 200 }, { "y", -15 }, { "z", -10 } } },
				{ "animations", new Hash {
					{ "talkLeft", new Hash {
						{ "loop", true },
						{ "speed", 8 },
						{ "frames", new Hash[] {
							new Hash { { "path", "Hombre/MaridoHablando0000" } },
							new Hash { { "path", "Hombre/MaridoHablando0001" } },
							new Hash { { "path", "Hombre/MaridoHablando0002" } },
							new Hash { { "path", "Hombre/MaridoHablando0003" } },
							new Hash { { "path", "Hombre/MaridoHablando0004" } },
							new Hash { { "path", "Hombre/MaridoHablando0005" } },
							new Hash { { "path", "Hombre/MaridoHablando0006" } },
							new Hash { { "path", "Hombre/MaridoHablando0007" } },
							new Hash { { "path", "Hombre/MaridoHablando0008" } },
							new Hash { { "path", "Hombre/MaridoHablando0009" } }
						} }
					} },
					{ "walkLeft", new Hash {
						{ "loop", true },
						{ "speed", 8 },
						{ "frames", new Hash[] {
							new Hash { { "path", "Hombre/MaridoCaminado0000" } },
							new Hash { { "path", "Hombre/MaridoCaminado0001" } },
							new Hash { { "path", "Hombre/MaridoCaminado0002" } },
							new Hash { { "path", "Hombre/MaridoCaminado0003" } },
							new Hash { { "path", "Hombre/MaridoCaminado0004" } },
							new Hash { { "path", "Hombre/MaridoCaminado0005" } },
							new Hash { { "path", "Hombre/MaridoCaminado0006" } },
							new Hash { { "path", "Hombre/MaridoCaminado0007" } },
							new Hash { { "path", "Hombre/MaridoCaminado0008" } },
							new Hash { { "path", "Hombre/MaridoCaminado0009" } }
						} }
					} }
				} }
			},
			new Hash {
				{ "id", "woman" },
				{ "sprite", "Mujer/MandoTv0000" },
				{ "position", new Hash { { "x", 200 }, { "y", -15 }, { "z", -10 } } },
				{ "animations", new Hash {
					{ "default", new Hash {
						{ "loop", false },
						{ "speed", 8 },
						{ "frames", new Hash[] {
							new Hash { { "path", "Mujer/MandoTv0000" } },
							new Hash { { "path", "Mujer/MandoTv0001" } },
							new Hash { { "path", "Mujer/MandoTv0002" } },
							new Hash { { "path", "Mujer/MandoTv0003" } },
							new Hash { { "path", "Mujer/MandoTv0004" } },
							new Hash { { "path", "Mujer/MandoTv0005" } },
							new Hash { { "path", "Mujer/MandoTv0006" } },
							new Hash { { "path", "Mujer/MandoTv0007" } }
						} }
					} },
					{ "talkRight", new Hash {
						{ "loop", false },
						{ "speed", 8 },
						{ "frames", new Hash[] {
							new Hash { { "path", "Mujer/MujerSentadaHablando0000" } },
							new Hash { { "path", "Mujer/MujerSentadaHablando0001" } },
							new Hash { { "path", "Mujer/MujerSentadaHablando0002" } },
							new Hash { { "path", "Mujer/MujerSentadaHablando0003" } },
							new Hash { { "path", "Mujer/MujerSentadaHablando0004" } },
							new Hash { { "path", "Mujer/MujerSentadaHablando0005" } },
							new Hash { { "path", "Mujer/MujerSentadaHablando0006" } },
							new Hash { { "path", "Mujer/MujerSentadaHablando0007" } },
							new Hash { { "path", "Mujer/MujerSentadaHablando0008" } },
							new Hash { { "path", "Mujer/MujerSentadaHablando0009" } }
						} }
					} },
					{ "walkLeft", new Hash {
						{ "loop", true },
						{ "speed", 8 },
						{ "frames", new Hash[] {
							new Hash { { "path", "Mujer/MujerCaminado0000" } },
							new Hash { { "path", "Mujer/MujerCaminado0001" } },
							new Hash { { "path", "Mujer/MujerCaminado0002" } },
							new Hash { { "path", "Mujer/MujerCaminado0003" } },
							new Hash { { "path", "Mujer/MujerCaminado0004" } },
							new Hash { { "path", "Mujer/MujerCaminado0005" } },
							new Hash { { "path", "Mujer/MujerCaminado0006" } },
							new Hash { { "path", "Mujer/MujerCaminado0007" } },
							new Hash { { "path", "Mujer/MujerCaminado0008" } },
							new Hash { { "path", "Mujer/MujerCaminado0009" } }
						} }
					} },
					{ "poneTeleEntra", new Hash {
						{ "loop", false },
						{ "speed", 8 },
						{ "frames", new Hash[] {
							new Hash { { "path", "Mujer/MandoTv0000" } },
							new Hash { { "path", "Mujer/MandoTv0001" } },
							new Hash { { "path", "Mujer/MandoTv0002" } },
							new Hash { { "path", "Mujer/MandoTv0003" } },
							new Hash { { "path", "Mujer/MandoTv0004" } },
							new Hash { { "path", "Mujer/MandoTv0005" } },
							new Hash { { "path", "Mujer/MandoTv0006" } },
							new Hash { { "path", "Mujer/MandoTv0007" } },
							new Hash { { "path", "Mujer/MandoTv0008" } },
							new Hash { { "path", "Mujer/MandoTv0009" } },
							new Hash { { "path", "Mujer/MandoTv0010" } }
						} }
					} },
					{ "poneTeleCambia", new Hash {
						{ "loop", false },
						{ "speed", 5 },
						{ "frames", new Hash[] {
							new Hash { { "path", "Mujer/MandoTv0009" } },
							new Hash { { "path", "Mujer/MandoTv0010" } }
						} }
					} },
					{ "poneTeleSale", new Hash {
						{ "loop", false },
						{ "speed", 8 },
						{ "frames", new Hash[] {
							new Hash { { "path", "Mujer/MandoTv0010" } },
							new Hash { { "path", "Mujer/MandoTv0011" } },
							new Hash { { "path", "Mujer/MandoTv0012" } },
							new Hash { { "path", "Mujer/MandoTv0013" } },
							new Hash { { "path", "Mujer/MandoTv0014" } },
							new Hash { { "path", "Mujer/MandoTv0015" } },
							new Hash { { "path", "Mujer/MandoTv0016" } },
							new Hash { { "path", "Mujer/MandoTv0017" } }
						} }
					} }
				} }
			},
			new Hash {
				{ "id", "tv" },
				{ "sprite", "Tele/TvSalon" },
				{ "position", new Hash { { "x", 80 }, { "y", -50 }, { "z", -20 } } }
			},
			new Hash {
				{ "id", "brilloTele" },
				{ "sprite", null },
				{ "position", new Hash { { "x", 60 }, { "y", -40 }, { "z", -19 } } },
				{ "animations", new Hash {
					{ "brilla", new Hash {
						{ "loop", true },
						{ "speed", 60 },
						{ "frames", new Hash[] {
							new Hash { { "path", "Tele/TeleLuz1" } },
							new Hash { { "path", "Tele/TeleLuz2" } },
							new Hash { { "path", "Tele/TeleLuz3" } },
							new Hash { { "path", "Tele/TeleLuz4" } }
						} }
					} },
					{ "apagada", new Hash {
						{ "loop", false },
						{ "speed", 60 },
						{ "frames", new Hash[] {
							new Hash { { "path", "Tele/black" } }
						} }
					} }
				} }
			}
		} },
		{ "steps", new Hash[] {
			new Hash { { "id", "woman" }, { "action", "wait" }, { "time", 1 } },
			new Hash { { "id", "woman" }, { "action", "move" }, { "flip", "left" }, { "position", new Hash { { "x", 0 }, { "y", -25 } } }, { "time", 2 }, { "subanimation", "walkLeft" } },
			new Hash { { "id", "woman" }, { "action", "animation" }, { "flip", "right" }, { "animation", "poneTeleEntra" } },
			new Hash { { "id", "woman" }, { "action", "waitAnimation" } },
			new Hash { { "id", "brilloTele" }, { "action", "animation" }, { "animation", "brilla" } },
			new Hash { { "id", "woman" }, { "action", "wait" }, { "time", 1 } },
			new Hash { { "id", "woman" }, { "action", "animation" }, { "flip", "right" }, { "animation", "poneTeleCambia" } },
			new Hash { { "id", "woman" }, { "action", "waitAnimation" } },
			new Hash { { "id", "woman" }, { "action", "wait" }, { "time", 1 } },
			new Hash { { "id", "woman" }, { "action", "animation" }, { "animation", "poneTeleSale" } },
			new Hash { { "id", "woman" }, { "action", "wait" }, { "time", 1 } },
			new Hash { { "id", "man" }, { "action", "move" }, { "position", new Hash { { "x", 30 }, { "y", -25 } } }, { "time", 2 }, { "subanimation", "walkLeft" } },
			new Hash { { "id", "man" }, { "action", "say" }, { "text", "Esto es una prueba" }, { "subanimation", "talkLeft" } },
			new Hash { { "id", "woman" }, { "action", "say" }, { "text", "Esto es una prueba" }, { "subanimation", "talkRight" } },
			new Hash { { "actions", new Hash[] {
				new Hash { { "id", "woman" }, { "action", "move" }, { "position", new Hash { { "x", 300 }, { "y", 300 } } }, { "time", 0 } },
				new Hash { { "id", "man" }, { "action", "move" }, { "position", new Hash { { "x", 300 }, { "y", 300 } } }, { "time", 0 } },
				new Hash { { "id", "combined" }, { "action", "move" }, { "position", new Hash { { "x", 15 }, { "y", -60 } } }, { "time", 0 } }
			} } },
			new Hash { { "id", "combined" }, { "action", "say" }, { "text", "Esto es una prueba" }, { "subanimation", "talk" } },
			new Hash { { "actions", new Hash[] {
				new Hash { { "id", "woman" }, { "action", "move" }, { "position", new Hash { { "x", 0 }, { "y", -25 } } }, { "time", 0 } },
				new Hash { { "id", "man" }, { "action", "move" }, { "position", new Hash { { "x", 30 }, { "y", -25 } } }, { "time", 0 } },
				new Hash { { "id", "combined" }, { "action", "move" }, { "position", new Hash { { "x", 300 }, { "y", 300 } } }, { "time", 0 } }
			} } },
			new Hash { { "id", "man" }, { "action", "say" }, { "text", "Esto es una prueba" }, { "subanimation", "talkLeft" } },
			new Hash { { "id", "man" }, { "action", "move" }, { "flip", "left" }, { "position", new Hash { { "x", 200 }, { "y", -15 } } }, { "time", 2 }, { "subanimation", "walkLeft" } },
			new Hash { { "id", "woman" }, { "action", "wait" }, { "time", 1 } },
			new Hash { { "id", "woman" }, { "action", "animation" }, { "flip", "right" }, { "animation", "poneTeleEntra" } },
			new Hash { { "id", "woman" }, { "action", "waitAnimation" } },
			new Hash { { "id", "brilloTele" }, { "action", "animation" }, { "animation", "apagada" } },
			new Hash { { "id", "woman" }, { "action", "animation" }, { "animation", "poneTeleSale" } },
			new Hash { { "id", "woman" }, { "action", "waitAnimation" } },
			new Hash { { "id", "woman" }, { "action", "move" }, { "flip", "right" }, { "position", new Hash { { "x", 200 }, { "y", -15 } } }, { "time", 2 }, { "subanimation", "walkLeft" } }
		} }
	};

	/// <summary>
	/// Maps script coordinates to local positions by scaling x by right/126 and y by top/87. For
	/// example, with right at 12.6 the x factor is 0.1, so an x of 300 becomes 30. Start and
	/// startAnimation both send script positions through here.
	/// </summary>
	public Vector2 calculatePosition( Vector2 pos )
	{
		// The bounds are fetched on first use, since left is normally non-zero afterwards. If the
		// left marker sits at exactly x 0, the lookup runs again on every call.
		if ( left == 0 ) {
			left = main.getObject("left").transform.localPosition.x;
			right = main.getObject("right").transform.localPosition.x;
			top = main.getObject("top").transform.localPosition.y;
			bottom = main.getObject("bottom").transform.localPosition.y;
		}
		return new Vector2( right / 126 * pos.x, top / 87 * pos.y );
	}
	
	/// <summary>
	/// Builds the scene objects and the step queue. startAnimation and the say action later find
	/// these objects by the names set here, so every id used in steps must match an id in initial.
	/// </summary>
	public void Start()
	{
		noActives = new Array();
		actives = new Array();
		Hashtable[] initials = data["initial"] as Hashtable[];
		int n = initials.Length;
		for ( int i = 0;i < n;i++ ) {
			Hashtable obj = initials[i] as Hashtable;
			GameObject go = new GameObject();
			// The companion text object is named id plus "Text", and the say action looks it up by
			// that name.
			GameObject goText = new GameObject();
			go.name = obj["id"] as string;
			goText.name = obj["id"] + "Text";
			// startAnimation finds objects through this component's child named objects, so that
			// child must be the same object that main.getObject("objects") returns here.
			go.transform.parent = main.getObject("objects").transform;
			goText.transform.parent = main.getObject("objects").transform;
			goText.AddComponent(typeof(TextMesh));
			TextMesh txtMesh = (TextMesh)goText.GetComponent(typeof(TextMesh));
			Vector3 textPos = goText.transform.localPosition;
			// The text z is fixed at -100, apart from the sprite z values of -10 to -20 in data.
			// The say action later changes only its x and y.
			textPos.z = -100;
			goText.transform.localPosition = textPos;
			txtMesh.fontSize = 60;
			// Only x and y are scaled; z comes from the data unchanged.
			Vector2 pos = calculatePosition(new Vector2(System.Convert.ToSingle((obj["position"] as Hashtable)["x"]), System.Convert.ToSingle((obj["position"] as Hashtable)["y"])));
			Vector3 goPos = go.transform.localPosition;
			goPos.x = pos.x;
			goPos.y = pos.y;
			goPos.z = System.Convert.ToSingle((obj["position"] as Hashtable)["z"]);
			go.transform.localPosition = goPos;
			go.transform.localScale = new Vector3(1,1,0);
		
			go.AddComponent(typeof(SpriteRenderer));
			animationManager am = (animationManager)go.AddComponent(typeof(animationManager));
			// The tv entry has no animations key, so the Hashtable lookup yields null and config
			// receives null for it.
			am.config(obj["animations"] as Hashtable);
			(go.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = Resources.Load(obj["sprite"] as string, typeof(Sprite)) as Sprite;
		}
		// The queued steps are the same Hashtable instances held in data, so changes made by
		// startAnimation write back into the script.
		n = (data["steps"] as Hashtable[]).Length;
		for ( int i = 0;i < n;i++ ) {
			Debug.Log("STEP ADDED");
			Hashtable step = (data["steps"] as Hashtable[])[i] as Hashtable;
			noActives.Add(step);
		}
	}

	/// <summary>
	/// Prepares one step for executeAnimations by caching its GameObject and start position, then
	/// adds the step to actives.
	/// </summary>
	public void startAnimation( Hashtable step )
	{
		string id = step["id"] as string;
		GameObject go = this.transform.Find("objects").Find(id).gameObject;
		step["gameObject"] = go;
		// The target position is converted in place, overwriting the script values in the step. A
		// step started twice would therefore be scaled twice. Steps without a position, such as
		// wait, say and animation, skip this.
		if ( step["position"] != null ) {
			Vector2 pos = calculatePosition(new Vector2(System.Convert.ToSingle((step["position"] as Hashtable)["x"]), System.Convert.ToSingle((step["position"] as Hashtable)["y"])));
			(step["position"] as Hashtable)["x"] = pos.x;
			(step["position"] as Hashtable)["y"] = pos.y;
		}
		// Captured here so that move interpolates from where the object stood when the step began,
		// not from where it is partway through the move.
		step["originalPosition"] = new Vector2(go.transform.localPosition.x, go.transform.localPosition.y);
		actives.push(step);
	}
	
	/// <summary>
	/// Runs one frame of every active step and rebuilds actives from the steps pushed into
	/// actives2; any step that is not pushed is finished. Each action has its own separate test, so
	/// a step whose action matches none of them finishes immediately.
	/// </summary>
	private void executeAnimations()
	{
		Array actives2 = new Array();
		for ( int i = 0;i < actives.length;i++ ) {
			Hashtable step = actives[i] as Hashtable;
			GameObject go = step["gameObject"] as GameObject;
			Vector2 oPos = (Vector2)step["originalPosition"];
			string flip;
			float time;
			float per;
			Vector3 localPos;
			Quaternion rotation;
			// The step is kept until actionInitOwn reaches time, so a time of 1 holds it for about
			// one second of summed deltaTime.
			if ( (step["action"] as string) == "wait" ) {
				time = System.Convert.ToSingle(step["time"]);
				if ( time > actionInitOwn ) {
					actives2.push(step);
				}
			}
			// setin snaps the object to its position in one frame and is never kept, so it
			// finishes at once.
			if ( (step["action"] as string) == "setin" ) {
				localPos = go.transform.localPosition;
				localPos.x = System.Convert.ToSingle((step["position"] as Hashtable)["x"]);
				go.transform.localPosition = localPos;
				localPos = go.transform.localPosition;
				localPos.y = System.Convert.ToSingle((step["position"] as Hashtable)["y"]);
				go.transform.localPosition = localPos;
			}
			if ( (step["action"] as string) == "move" ) {
				time = System.Convert.ToSingle(step["time"]);
				// Play is called again on every frame while the move lasts.
				if ( step["subanimation"] != null ) {
					((animationManager)go.GetComponent(typeof(animationManager))).Play(step["subanimation"] as string);
				}
				// Flip writes the rotation's y component directly: 180 for left and 0 for right.
				// Any other value leaves the rotation unchanged.
				if ( step["flip"] != null ) {
					flip = step["flip"] as string;
					if ( flip == "left" ) {
						rotation = go.transform.rotation;
						rotation.y = 180;
						go.transform.rotation = rotation;
					}
					if ( flip == "right" ) {
						rotation = go.transform.rotation;
						rotation.y = 0;
						go.transform.rotation = rotation;
					}
				}
				// A time of 0 gives per 1, so the object jumps to the target on the first frame
				// and the step ends. The grouped moves in data rely on this to swap objects
				// instantly.
				if ( time == 0 ) {
					per = 1;
				} else {
					// Example: a time of 2 with 0.5 s elapsed gives per 0.25, so a move from x 0
					// to x 10 places the object at 2.5. Mathf.Lerp clamps per to 1, so a frame
					// that overshoots still lands exactly on the target.
					per = actionInitOwn / time;
				}
				localPos = go.transform.localPosition;
				localPos.x = Mathf.Lerp(oPos.x, System.Convert.ToSingle((step["position"] as Hashtable)["x"]), per);
				go.transform.localPosition = localPos;
				localPos = go.transform.localPosition;
				localPos.y = Mathf.Lerp(oPos.y, System.Convert.ToSingle((step["position"] as Hashtable)["y"]), per);
				go.transform.localPosition = localPos;
				// Once per reaches 1 the step ends, and its subanimation, if any, is stopped.
				if ( per < 1 ) {
					actives2.push(step);
				} else {
					if ( step["subanimation"] != null ) {
						((animationManager)go.GetComponent(typeof(animationManager))).Stop();
					}
				}
			}
			// animation starts playback and is never kept, so the queue moves on the next frame. A
			// following waitAnimation step is what holds the script until playback ends.
			if ( (step["action"] as string) == "animation" ) {
				if ( step["flip"] != null ) {
					flip = step["flip"] as string;
					if ( flip == "left" ) {
						rotation = go.transform.rotation;
						rotation.y = 180;
						go.transform.rotation = rotation;
					}
					if ( flip == "right" ) {
						rotation = go.transform.rotation;
						rotation.y = 0;
						go.transform.rotation = rotation;
					}
				}
				((animationManager)go.GetComponent(typeof(animationManager))).Play(step["animation"] as string);
			}
			if ( (step["action"] as string) == "say" ) {
				if ( step["subanimation"] != null ) {
					((animationManager)go.GetComponent(typeof(animationManager))).Play(step["subanimation"] as string);
				}
				string txtBalloon = step["text"] as string;
				((main.getObject(step["id"] + "Text") as GameObject).GetComponent(typeof(TextMesh)) as TextMesh).text = txtBalloon;
				// The text object moves to the speaker's x and y, while its z keeps the value set
				// in Start.
				float posx = (main.getObject(step["id"] as string) as GameObject).transform.localPosition.x;
				localPos = (main.getObject(step["id"] + "Text") as GameObject).transform.localPosition;
				localPos.x = posx;
				(main.getObject(step["id"] + "Text") as GameObject).transform.localPosition = localPos;
				float posy = (main.getObject(step["id"] as string) as GameObject).transform.localPosition.y;
				localPos = (main.getObject(step["id"] + "Text") as GameObject).transform.localPosition;
				localPos.y = posy;
				(main.getObject(step["id"] + "Text") as GameObject).transform.localPosition = localPos;
				// Display time is half a second per space-separated word. For example, "Esto es
				// una prueba" splits into 4 words, so it shows for 2 seconds.
				string[] arr = txtBalloon.Split(" "[0]);
				time = arr.Length * 0.5f;
				// The step is kept until the display time is up. Then the text is cleared and the
				// object's animation is stopped, even if the step gave no subanimation.
				if ( actionInitOwn < time ) {
					actives2.push(step);
				} else {
					((main.getObject(step["id"] + "Text") as GameObject).GetComponent(typeof(TextMesh)) as TextMesh).text = string.Empty;
					Debug.Log("STOP");
					((animationManager)go.GetComponent(typeof(animationManager))).Stop();
				}
			}
			// The step is kept while the object's animationManager reports playback, so it blocks
			// the queue until the animation started by an earlier step ends.
			if ( (step["action"] as string) == "waitAnimation" ) {
				if ( ((animationManager)go.GetComponent(typeof(animationManager))).isPlayingAnimation() ) {
					actives2.push(step);
				}
			}
		}
		// Finished steps drop out here. Update sees an empty list only when every step of the
		// current group is done.
		actives = actives2;
	}
	
	/// <summary>
	/// executeAnimations runs before the queue check, so a step that finishes this frame lets the
	/// next one start in the same frame.
	/// </summary>
	public void Update()
	{
		executeAnimations();
		if ( actives.length == 0 && noActives.length > 0 ) {
			// Taking a step resets actionInitOwn to 0 and skips the deltaTime addition, so the new
			// step first runs on the next frame with 0 elapsed.
			Hashtable step = noActives.Shift() as Hashtable;
			actionInitTime = myTime.time;
			actionInitOwn = 0;
			// A group entry has no id or action of its own. Only its sub-steps are started, and
			// all of them share the timer reset just above.
			if ( step["actions"] != null ) {
				Hashtable[] subs = step["actions"] as Hashtable[];
				for ( int n = 0;n < subs.Length;n++ ) {
					startAnimation(subs[n]);
				}
			} else {
				startAnimation(step);
			}
		} else {
			// On every frame that does not start a step, the elapsed time read by wait, move and
			// say grows by myTime.deltaTime.
			actionInitOwn = actionInitOwn + myTime.deltaTime;
		}
	}
}
