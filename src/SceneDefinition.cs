/*
 * Holds inspector-set data for a scene: music paths, lanes, chunk, skybox and road chunk settings.
 */
using UnityEngine;

public class SceneDefinition : MonoBehaviour {
	public string[] musicPaths;
	
	public LaneContainer laneContainer;
	public string chunkName = "HighlandDesert";
	public string skyboxName = "SkyboxRain";
	public string roadChunksPath = "Chunks/Road6Lane";
	public int roadChunkLength = 32;
}
