/*
 * Each frame this updates exactly one registered ObjectActivator and cycles through the list, so
 * with N activators each one is checked every N frames.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyActiveManager : MonoBehaviour
{

    public static EnemyActiveManager Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    List<ObjectActivator> objects = new List<ObjectActivator>();

    int cnt;

	public void add (ObjectActivator o ) {
        objects.Add(o);
    }

    // Update is called once per frame
    void Update () {
        if(objects.Count <=0)
        {
            return;
        }
        objects[cnt].update();
        cnt++;
        // After the last entry the index wraps back to the first.
        if(cnt >= objects.Count)
        {
            cnt = 0;
        }
    }

    public void erase()
    {
        objects.Clear();
        cnt = 0;
    }
}
