/*
 * On start, instantiates the scene's core objects from Resources prefabs in a fixed order: sea,
 * player, game manager, enemy spawner, then UI root. Each clone is renamed, replacing Unity's
 * "(Clone)" suffix with a plain name.
 */
using UnityEngine;

public class GameInit : MonoBehaviour {

	public int weatherGID;
	
	void Start () 
	{
		//Sea
		GameObject SeaCarrier = Instantiate(Resources.Load("Prefabs/Sea")) as GameObject;
		SeaCarrier.name = "Sea";
		
		//PlayerGO
		GameObject PlayerGOCarrier = Instantiate(Resources.Load("Prefabs/PlayerGO")) as GameObject;
		PlayerGOCarrier.name = "PlayerGO";
		
		//GameManager
		GameObject GameManagerCarrier = Instantiate(Resources.Load("Prefabs/GameManager")) as GameObject;
		GameManagerCarrier.name = "GameManager";
		
		//EnemySpawn
		GameObject EnemySpawnCarrier = Instantiate(Resources.Load("Prefabs/EnemySpawn")) as GameObject;
		EnemySpawnCarrier.name = "EnemySpawn";
		
		GameObject uiRootCarrier = Instantiate(Resources.Load("Prefabs/UIRoot")) as GameObject;
		uiRootCarrier.name = "UI Root (2D)";
	}
}
