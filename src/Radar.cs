using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class Radar : MonoBehaviour
{
    public GameObject pull;
    private List<Transform> pullAnimals;
    private List<NPCBehaviour> npces;
    private List<NPCBehaviour> questNPCes;
    private List<Transform> AddedNpc;
    public Image[] radarObjects;

    public GameObject questBots;
    private Transform playerTransform;
    const float MAXR = 150f;
    Color calpha;
    float x, y, a;
    Image[] botColor;
    void Start()
    {
        // This is white with zero alpha, which hides a dot.
        calpha = new Color(1, 1, 1, 0);
        playerTransform = GameObject.Find("Player").transform;
        pullAnimals = new List<Transform>();
        radarObjects = GetComponentsInChildren<Image>();
        // This is captured once, so NPCs that appear after Start are not in this list.
        questNPCes = FindObjectsOfType<NPCBehaviour>().ToList();
        botColor = new Image[radarObjects.Length];
        // Dots start at index 2, so the first two Image children found under the radar are never
        // recoloured or moved.
        for(int i = 2; i < radarObjects.Length; i++)
        {
            botColor[i] = radarObjects[i];
        }
    }
    void Update()
    {
        //get player rotation
        a = playerTransform.rotation.eulerAngles.y;
        //rotate radar background image
        transform.rotation = Quaternion.Euler(0, 0, a);
        //reset bots dots to calpha
        for(int i = 2; i < botColor.Length; i++)
        {
            // Dots not reached this frame stay transparent rather than keeping last frame's
            // colour.
            botColor[i].color = calpha;
        }
        //clear pull 
        pullAnimals.Clear();
        //get bots
        npces = BotController.Instance.GetSpawnedObjects();
        //update bots pull
        foreach (NPCBehaviour bot in npces)
        {
            if (bot.gameObject.activeSelf)
            {
                pullAnimals.Add(bot.transform);
            }
        }
        //check quset bots for destroyed
        for (int i = questNPCes.Count - 1; i >= 0; i--)
        {
            if (questNPCes[i] == null)
            {
                questNPCes.RemoveAt(i);
            }
        }
        npces.AddRange(questNPCes);
        //display all bots on radar
        int n = 2;
        // The index n advances for every active bot, in range or not, so there must be at least 2 +
        // active bots + added objects Images.
        foreach (NPCBehaviour bot in npces)
        {
            //pooled (inactive) bots get no dot
            if (!bot.gameObject.activeSelf) continue;
            //get distance to bot
            Vector3 distanceVector = bot.transform.position - playerTransform.position;

            //if bot is close to player
            if (distanceVector.sqrMagnitude < 4950f)
            {
                //if bot deals damage
                if (bot.damage > 0)
                {
                    //if bot is violent
                    if (bot.agressive)
                    {
                        //just red
                        botColor[n].color = Color.red;
                        botColor[n].name = string.Format("敌人 {0}", bot.name);
                    }
                    else
                    {
                        //just yellow
                        botColor[n].color = Color.yellow;
                        botColor[n].name = string.Format("中性 {0}", bot.name);
                    }
                }
                else
                {
                    //if bot is ally
                    botColor[n].color = Color.green;
                    botColor[n].name = string.Format("伙伴 {0}", bot.name);
                }
            }
            else
            {
                botColor[n].color = calpha;
            }
            //get player rotation
            a = playerTransform.rotation.eulerAngles.y;

            //bot postion on radar
            radarObjects[n].transform.localPosition = new Vector3(distanceVector.x, distanceVector.z, 0);
            //next
            n++;
        }
        if (AddedNpc != null)
        {
            //update additional bot
            foreach (Transform bot in AddedNpc)
            {
                Vector3 distanceVector = bot.position - playerTransform.position;
                if (distanceVector.sqrMagnitude < 4950f)
                {
                    botColor[n].color = Color.green;
                    botColor[n].name = string.Format("伙伴 {0}", bot.name);
                }
                else
                {
                    botColor[n].color = calpha;
                    botColor[n].name = "干净";
                }
                //get player rotation
                a = playerTransform.rotation.eulerAngles.y;

                //bot postion on radar
                radarObjects[n].transform.localPosition = new Vector3(distanceVector.x, distanceVector.z, 0);
                //next
                n++;
            }
        }
    }

    /// <summary>
    /// The list is created on first use. Adding the same object twice gives it two dots.
    /// </summary>
    public void AddToRadar(Transform tObj)
    {
        if (AddedNpc == null)
        {
            AddedNpc = new List<Transform>();
        }
        AddedNpc.Add(tObj);
    }
}
