/*
 * Builds an endless track by laying three plane prefabs end to end along z, each 100 units long.
 * Start spawns three planes, and Update adds one ahead and destroys the oldest each time the
 * player passes a moving threshold, so three planes stay alive. Every plane after the first gets a
 * child Light recoloured to a random colour that differs from the previous plane's.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaneController : MonoBehaviour
{
    public GameObject planePrefab;
    public GameObject planePrefab1;
    public GameObject planePrefab2;
    private Transform playerTransform;


    /// <summary>
    /// World z where the next plane is placed; each spawn advances it by planeLength.
    /// </summary>
    private float spawnZ;
    private float planeLength;
    private float safeZone;
    private int planesCount;
    private List<GameObject> activePlanes;

    private string colorChangeColor;
    private System.Random random;
    
    void Start()
    {
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;

        spawnZ = 0.0f;
        planeLength = 100.0f;
        safeZone = 100.0f;
        planesCount = 3;
        activePlanes = new List<GameObject>();
        
        colorChangeColor = "Green";

        random = new System.Random();

        for(int i = 0; i < planesCount; i++)
        {
            spawnPlane();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // After Start spawnZ is 300, so the right side is 300 - 3*100 = 0 and a spawn fires once
        // player z exceeds 100; spawnZ then becomes 400, moving the next trigger to z > 200.
        if(playerTransform.position.z - safeZone > spawnZ-(planesCount*planeLength))
        {
            spawnPlane();
            DestroyPlane();
        }
    }

    void spawnPlane()
    {
        // Next(0,3) returns 0, 1 or 2 with equal chance, one value per prefab.
        int index = random.Next(0,3);
        GameObject nextPlane;

        if(index == 0)
        {
            nextPlane = Instantiate(planePrefab);
        }
        else if(index == 1)
        {
            nextPlane = Instantiate(planePrefab1);
        }
        else
        {
            nextPlane = Instantiate(planePrefab2);
        }

        // The first plane keeps its prefab's light colour; only later planes are recoloured.
        if(activePlanes.Count != 0)
        {
            // The child third from the end must carry a Light, which alternateColors reads with
            // GetComponent.
            alternateColors(nextPlane.transform.GetChild(nextPlane.transform.childCount-3));
        }

        nextPlane.transform.SetParent(transform);
        nextPlane.transform.position = Vector3.forward * spawnZ;
        spawnZ += planeLength;
        activePlanes.Add(nextPlane);
    }

    void DestroyPlane()
    {
        // Planes are appended in spawn order, so index 0 is always the oldest.
        Destroy(activePlanes[0]);
        activePlanes.RemoveAt(0);
    }

    Color nameToColor(string color)
    {

        switch(color)
        {
            case "Red": 
                return Color.red;
            case "Green":
                return Color.green;
            case "Blue": 
                return Color.blue;
            default:
                return Color.white;
        }
    }


    /// <summary>
    /// Picks one of the two colours other than the current one, e.g. "Green" becomes "Red" or
    /// "Blue". Since colorChangeColor starts as "Green", the second plane is red or blue.
    /// </summary>
    void alternateColors(Transform colorChangeTransform)
    {     
        Color targetColor = Color.white;
        
        if(colorChangeColor.Equals("Green"))
        {
            string[] colors = {"Red", "Blue"};
            colorChangeColor = colors[random.Next(0,2)];
            targetColor = nameToColor(colorChangeColor);

        } 
        else if(colorChangeColor.Equals("Blue"))
        {
            string[] colors = {"Red", "Green"};
            colorChangeColor = colors[random.Next(0,2)];
            targetColor = nameToColor(colorChangeColor);
        } 
        else if(colorChangeColor.Equals("Red"))
        {
            string[] colors = {"Green", "Blue"};
            colorChangeColor = colors[random.Next(0,2)];
            targetColor = nameToColor(colorChangeColor);
        }
        
        colorChangeTransform.GetComponent<Light>().color = targetColor;
    }
}
