/*
 * Starting at load, every delay seconds it spawns spawnCount randomly chosen fruit prefabs at
 * random points across the terrain, skipping rounds while the game is paused. Each point's height
 * is taken from the terrain surface plus heightOffset. With the defaults, that is 10 fruits every
 * 2 seconds.
 */
using UnityEngine;

public class FruitsSpawner : MonoBehaviour
{
    [SerializeField]
    private Terrain terrain;
    [SerializeField]
    private int spawnCount = 10;
    [SerializeField]
    private float delay = 2f;
    [SerializeField]
    private GameObject[] fruits;
    [SerializeField]
    private float heightOffset = 0.45f;

    private MenuPlay menuPlay;

    private void Start()
    {
        InvokeRepeating("Spawn", 0, delay);
        menuPlay = FindAnyObjectByType<MenuPlay>();
    }

    void Spawn()
    {
        if (menuPlay.IsPaused)
        {
            return;
        }
        
        for (int i = 0; i < spawnCount; i++)
        {
            Vector3 TerrainPosition = terrain.transform.position;
            Vector3 TerrainSize = terrain.terrainData.size;

            // The ranges span the terrain's world-space footprint from its origin corner across
            // its full size.
            float x = Random.Range(TerrainPosition.x, TerrainPosition.x + TerrainSize.x);
            float z = Random.Range(TerrainPosition.z, TerrainPosition.z + TerrainSize.z);

            // SampleHeight returns height relative to the terrain, so the terrain's own y is added
            // to get a world height.
            float y = terrain.SampleHeight(new Vector3(x, 0, z)) + TerrainPosition.y;
            Vector3 spawnPosition = new Vector3(x, y + heightOffset, z);

            Instantiate(
                        fruits[Random.Range(0, fruits.Length)],
                        spawnPosition,
                        Quaternion.identity
                        );
        }
    }
}
