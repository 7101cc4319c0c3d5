/*
 * Keeps one prototype GameObject per ESTATE key, which other code fetches with GetObjectList.
 * ResourceLoad instantiates each effect and pickup, plus the saved player prefab, once at the
 * origin. Each is registered parented under this object and deactivated. AddObjectList rejects
 * ESTATE.NONE and null. For an existing key it replaces the stored object, unless that object is
 * already in the map.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour
{
	/// <summary>
	/// Holds at most one object per key; a later add for the same key overwrites the earlier one.
	/// </summary>
	private readonly Dictionary<ESTATE, GameObject> PoolList = new Dictionary<ESTATE, GameObject>();
	void Start()
	{
	}
	void Destroy()
	{
		DestroyedAll();
	}
	void Update()
	{
	}
	/// <summary>
	/// Returns false for NONE, for null, or for an object already stored under an existing key, and
	/// true otherwise. When parent is null the parenting step is skipped, so the object keeps its
	/// place and active state.
	/// </summary>
	public bool AddObjectList(ESTATE IneID, GameObject obj, GameObject parent)
	{

		if ((IneID == ESTATE.NONE) || obj == null)
		{
			Debug.Log("Pool Manager Register : 실패");
			return false;
		}
		if (!PoolList.ContainsKey(IneID))
		{
			if (parent != null)
			{
				obj.transform.parent = parent.transform;
				// Only a first registration resets local scale to one. A replacement keeps
				// whatever scale it had.
				obj.transform.localScale = Vector3.one;
				obj.SetActive(false);
			}
			PoolList.Add(IneID, obj);
			return true;
		}

		// A second object for a key that exists takes the key's place.
		if (PoolList.ContainsValue(obj))
		{
			Debug.Log("Pool Manager: : " + obj.GetType().ToString() + " is already in list for IneID: " + IneID);
			return false;
		}

		Debug.LogWarning("IneID:" + IneID);
		if (parent != null)
		{
			obj.transform.parent = parent.transform;
			obj.SetActive(false);
		}
		PoolList[IneID] = obj;
		return true;
	}
	public bool IsCheckObj(ESTATE IneID)
	{
		return PoolList.ContainsKey(IneID);
	}

	/// <summary>
	/// Unknown keys log a warning and return null.
	/// </summary>
	public GameObject GetObjectList(ESTATE IneID)
	{
		if (!PoolList.ContainsKey(IneID))
		{
			Debug.LogWarning("리스트에 없음 FZEventManager/GetObjectList " + " KEY " + IneID + " 에서 발생" + PoolList.Count);
			// 질의한 결과가 없다면
			return null;
		}

		return PoolList[IneID];
	}

	/// <summary>
	/// Empties the map but does not destroy the stored objects.
	/// </summary>
	protected void DestroyedAll()
	{
		Debug.LogWarning("PoolList===Clear====");
		PoolList.Clear();
	}
	public void ResourceLoad()
	{
		// Every prototype is created at the origin with no rotation. AddObjectList then parents it
		// and hides it.
		AddObjectList(ESTATE.BOMB_EXPLODE,(GameObject)Instantiate(Resources.Load("Prefabs/fx_explode"),Vector3.zero,Quaternion.identity), gameObject);
		AddObjectList(ESTATE.COIN,(GameObject)Instantiate(Resources.Load("Prefabs/Coin"),Vector3.zero,Quaternion.identity), gameObject);
		AddObjectList(ESTATE.HIT_PLAYER,(GameObject)Instantiate(Resources.Load("Prefabs/PlayerHit"),Vector3.zero,Quaternion.identity), gameObject);
		AddObjectList(ESTATE.MAKE_BOMB,(GameObject)Instantiate(Resources.Load("Prefabs/bomb"),Vector3.zero,Quaternion.identity), gameObject);
		AddObjectList(ESTATE.EXPLODE_BRICK,(GameObject)Instantiate(Resources.Load("Prefabs/ExplosionY"),Vector3.zero,Quaternion.identity), gameObject);
		AddObjectList(ESTATE.GUAGE,(GameObject)Instantiate(Resources.Load("Prefabs/Gauge"),Vector3.zero,Quaternion.identity), gameObject);
		AddObjectList(ESTATE.LABEL_DMG,(GameObject)Instantiate(Resources.Load("Prefabs/Label_Dmg"),Vector3.zero,Quaternion.identity), gameObject);
		
		AddObjectList(ESTATE.INGAME_ITEM,(GameObject)Instantiate(Resources.Load("Prefabs/Item"),Vector3.zero,Quaternion.identity), gameObject);
		AddObjectList(ESTATE.LIFE_1,(GameObject)Instantiate(Resources.Load("Prefabs/heart"),Vector3.zero,Quaternion.identity), gameObject);
		AddObjectList(ESTATE.SMALL_RING,(GameObject)Instantiate(Resources.Load("Prefabs/Hand_tutorial"),Vector3.zero,Quaternion.identity), gameObject);
		AddObjectList(ESTATE.EXPLODE_SKULL,(GameObject)Instantiate(Resources.Load("Prefabs/Fireworks-SimpleYellow"),Vector3.zero,Quaternion.identity), gameObject);
		AddObjectList(ESTATE.THORN_BY_SKUULX,(GameObject)Instantiate(Resources.Load("Prefabs/Fireworks-Demage"),Vector3.zero,Quaternion.identity), gameObject);

		// SelectedChr values outside 0 to 3 fall back to zombie_0 as the player prototype.
		int SelectedChr= TPlayerPrefs.GetInt("SelectedChr",0);
		switch(SelectedChr)
		{
			case 0:
			AddObjectList(ESTATE.SELECTED_PLAYER,(GameObject)Instantiate(Resources.Load("Prefabs/Player/zombie_0"),Vector3.zero,Quaternion.identity), gameObject);
			break;
			case 1:
			AddObjectList(ESTATE.SELECTED_PLAYER,(GameObject)Instantiate(Resources.Load("Prefabs/Player/zombie_1"),Vector3.zero,Quaternion.identity), gameObject);
			break;
			case 2:
			AddObjectList(ESTATE.SELECTED_PLAYER,(GameObject)Instantiate(Resources.Load("Prefabs/Player/zombie_2"),Vector3.zero,Quaternion.identity), gameObject);
			break;
			case 3:
			AddObjectList(ESTATE.SELECTED_PLAYER,(GameObject)Instantiate(Resources.Load("Prefabs/Player/zombie_3"),Vector3.zero,Quaternion.identity), gameObject);
			break;
			default:
			AddObjectList(ESTATE.SELECTED_PLAYER,(GameObject)Instantiate(Resources.Load("Prefabs/Player/zombie_0"),Vector3.zero,Quaternion.identity), gameObject);
			break;
		}
	}
}
