// Stands in for Unity's Animator: parameters, triggers, clips that play for their length and send their event.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	/// <summary>A clip of the controller asset: the trigger that leads to it (none for the default state),
	/// the int parameter it may also need, its length and tag, and the method its event calls.</summary>
	public class AnimationClip : Object {
		public string trigger;
		public string intParameter;
		public int intValue;
		public float length;
		public string tag;
		public string functionName;
		public float eventTime;
	}

	public struct AnimatorStateInfo {
		readonly string tag;
		public readonly float normalizedTime;

		internal AnimatorStateInfo (string tag, float normalizedTime) {
			this.tag = tag;
			this.normalizedTime = normalizedTime;
		}

		public bool IsTag (string tag) {
			return this.tag == tag;
		}
	}

	public class Animator : Behaviour {
		/// <summary>The controller's clips, given by the host.</summary>
		public List<AnimationClip> clips = new List<AnimationClip> ();
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		Dictionary<string, int> ints = new Dictionary<string, int> ();
		HashSet<string> triggers = new HashSet<string> ();
		AnimationClip playing;
		float clipTime;
		bool fresh;

		public void SetBool (string name, bool value) {
			bools[name] = value;
		}

		public bool GetBool (string name) {
			bool value;
			return bools.TryGetValue (name, out value) && value;
		}

		public void SetInteger (string name, int value) {
			ints[name] = value;
		}

		public void SetTrigger (string name) {
			triggers.Add (name);
		}

		/// <summary>The clip playing, or null in a default state with no clip.</summary>
		public AnimationClip current { get { return playing; } }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) {
			return playing == null ? new AnimatorStateInfo () : new AnimatorStateInfo (playing.tag, clipTime / playing.length);
		}

		internal override void Copied () {
			clips = clips.ToList ();
			bools = new Dictionary<string, bool> (bools);
			ints = new Dictionary<string, int> (ints);
			triggers = new HashSet<string> (triggers);
		}

		bool Leads (AnimationClip clip, string trigger) {
			int value;
			return clip.trigger == trigger && (clip.intParameter == null || ints.TryGetValue (clip.intParameter, out value) && value == clip.intValue);
		}

		internal void Advance (float dt) {
			if (!enabled) {
				return;
			}
			foreach (string trigger in triggers.ToList ()) {
				AnimationClip next = clips.FirstOrDefault (c => Leads (c, trigger));
				if (next != null) {
					triggers.Remove (trigger);
					Play (next);
				}
			}
			if (playing == null) {
				Play (clips.FirstOrDefault (c => c.trigger == null));
			}
			if (playing == null) {
				return;
			}
			AnimationClip clip = playing;
			float from = clipTime;
			clipTime += dt;
			if (clip.functionName != null && (fresh ? clip.eventTime >= from : clip.eventTime > from) && clip.eventTime <= clipTime) {
				Engine.Send (gameObject, clip.functionName);
			}
			fresh = false;
			if (playing == clip && clipTime >= clip.length) {
				playing = null;
			}
		}

		void Play (AnimationClip clip) {
			playing = clip;
			clipTime = 0;
			fresh = true;
		}
	}
}
