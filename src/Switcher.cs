/*
 * A host kept across scenes that drives an ISwitcher. enter calls its onEnter, each Update calls
 * onUpdate, and once exit is requested the next Update calls onExit, destroys this object and
 * clears GameManager's switcher. Because the exit check comes after onUpdate, the switcher gets
 * one last update in the frame it exits.
 */
using UnityEngine;
using COTK.Controllers.switchBehavior;
using model;

public class Switcher : MonoBehaviour
{

    private ISwitcher switcher;
    private bool exited;

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(transform.gameObject);
        exited = false;
    }

    public void enter()
    {
        if (switcher != null)
        {
            switcher.onEnter();
        }
    }

    public void setSwitcher(ISwitcher switcher)
    {
        this.switcher = switcher;
    }

    public ISwitcher getSwitcher()
    {
        return switcher;
    }

    // Update is called once per frame
    public void Update()
    {
        if (switcher != null)
        {
            switcher.onUpdate();
        }

        // If exit is requested with no switcher set, nothing is torn down and this object stays
        // alive.
        if (switcher != null && exited)
        {
            switcher.onExit();
            
            Destroy(transform.gameObject);
            GameManager.getInstance().setSwitcher(null);
        }
    }

    public void exit()
    {
        exited = true;
    }
}
