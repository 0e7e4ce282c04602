/*
 * Spawns particle prefabs loaded from Resources under "particles/" plus the ParticleType member
 * name, caching each prefab in a static dictionary shared by every instance. play puts a copy
 * under this object at the given x and y with this object's z, and destroys it after lifetime
 * seconds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
 /// パーティクル管理
 /// </summary>
public class ParticleManager : MonoBehaviour {
	public static ParticleManager Instance { get; set; }
	public enum ParticleType {
		Player_Jump,
		Player_Jump_2,
		Player_Jump_3,
		Player_CC,
		Player_Death,
		Colorful_Ring,
		Colorful_Ring2,
		Check_Hit,
		Gimic_Wind,
		Pryzm,
		Warp_Hall,
		Sing,
	}
	static Dictionary<ParticleType, GameObject> particleList = new Dictionary<ParticleType, GameObject>();

	private void Awake() {
		if(Instance == null) {
			Instance = this;
		}
	}

	public GameObject load(ParticleType p) {
		if (!particleList.ContainsKey(p)) {
			GameObject load = Resources.Load("particles/" + p.ToString()) as GameObject;
			particleList.Add(p, load);
			return load;
		} 
		return particleList[p];
	}

	//生成場所等々 生成したオブジェクトを返す
	//寿命が存在するかどうか
	public GameObject play(ParticleType p, Vector3 in_position) {
		// The default lifetime is one second.
		return play(p, in_position, 1);
	}

	public GameObject play(ParticleType p, Vector3 in_position,float lifetime) {
		//生成
		GameObject o = Instantiate(load(p));

		in_position.z = transform.position.z;

		//親を自分指定
		o.transform.SetParent(transform,false);

		o.transform.position = in_position;


		//寿命宣言あるのかどうか
		if (lifetime > 0) {
			Destroy(o, lifetime);
		}
		

		return o;
	}
}
