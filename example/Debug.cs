// Host standing in for a scene of the engine's: "Debug", for the debug scripts that no scene or prefab of the game places.
using UnityEngine;
using static Scene;

public static class DebugScene
{
	/// <summary>A spline walker that carries a barrel ray (its ray starts where the walker is), a wall ahead for that ray
	/// to hit (red), a second barrel aimed at open sky (yellow), and the iTween sample's info GUI.</summary>
	public static void Register()
	{
		Engine.RegisterScene("Debug", () =>
		{
			GameObject walker = Go("Walker");
			Add<CubicInterpolateTest>(walker);
			Add<PlayerRaycast>(walker);
			GameObject wall = Go("Wall");
			wall.transform.position = new Vector3(0f, 0f, 30f);
			Add<BoxCollider>(wall).size = new Vector3(40f, 40f, 1f);
			GameObject barrel = Go("Barrel");
			barrel.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
			Add<PlayerRaycast>(barrel);
			Add<SampleInfo>(Go("SampleInfo"));
		});
	}
}
