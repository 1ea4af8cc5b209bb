// Stand-in for the Spine runtime (Spine, Spine.Unity): a skeleton's current animation, skin, mirroring and attachments
// as plain state, without drawing. Only the members the scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine {
	public class Skin {
		public string name;
		public Skin(string name) { this.name = name; }
	}

	public class Skeleton {
		public bool flipX;
		public Skin skin = new Skin("default");
		public readonly Dictionary<string, string> attachments = new Dictionary<string, string>();
		public bool FlipX { get { return flipX; } set { flipX = value; } }
		public void SetSkin(string skinName) { skin = new Skin(skinName); }
		public void SetAttachment(string slotName, string attachmentName) { attachments[slotName] = attachmentName; }
	}
}

namespace Spine.Unity {
	[AttributeUsage(AttributeTargets.Field)]
	public class SpineEvent : Attribute { }

	public class SkeletonRenderer : MonoBehaviour {
		[NonSerialized] public Skeleton skeleton = new Skeleton();
	}

	// Setting the name that already plays changes nothing; loop is read when a name is set.
	public class SkeletonAnimation : SkeletonRenderer {
		string animationName;
		public bool loop;
		public float timeScale = 1;
		public string AnimationName {
			get { return animationName; }
			set { if (value != animationName) animationName = value; }
		}
	}
}
