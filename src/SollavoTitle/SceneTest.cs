using UnityEngine;

namespace SollavoTitle {
	/// <summary>
	/// The title's logo movie: its children are its scenes, shown in turn (0: logo, 1: movie).
	/// Each scene shows for SCENE_SECONDS; skip set above now_scene jumps to that scene. The movie
	/// hides itself after its last scene, and isPlaying turns false.
	/// </summary>
	public class SceneTest : MonoBehaviour {
		private readonly float SCENE_SECONDS = 2f;

		/// <summary>True until the last scene has ended.</summary>
		public bool isPlaying = true;
		/// <summary>The scene showing.</summary>
		public int now_scene;
		/// <summary>The scene to jump to.</summary>
		public int skip;

		private float _SceneTime;

		void Update() {
			if(this.isPlaying == false) return;
			this._SceneTime += Time.deltaTime;
			if(this.now_scene < this.skip) {
				this.now_scene = this.skip;
				this._SceneTime = 0;
			} else if(this._SceneTime >= this.SCENE_SECONDS) {
				this.now_scene++;
				this._SceneTime = 0;
			}
			for(int i = 0; i < base.transform.childCount; i++) {
				base.transform.GetChild(i).gameObject.SetActive(i == this.now_scene);
			}
			if(this.now_scene >= base.transform.childCount) {
				this.isPlaying = false;
				base.gameObject.SetActive(false);
			}
		}
	}
}
