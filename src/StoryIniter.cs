/*
 * Prepares the story scene on Start. It loads time constants, puts the background on the
 * LayerManager background layer, hands that manager to GameManager, registers drag and scale mouse
 * listeners, pins five anchor objects to the screen corners and centre through the UI camera, and
 * starts looping background music. Every object looked up by name must exist in the scene, because
 * each result is used without a null check.
 */
using UnityEngine;
using ui;
using OBRONEX.BundleManager;
using modelFactory;
using model;
using COTK.Controllers;
using textureUtil;
using model.hero;
using utils;
using CYMEZO.Game;
using DrasaNia.Framework;

public class StoryIniter : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {    
        TimeConstants.initDatas();

        GameObject plane = GameObject.Find(GameConstants.PLANE_MGR);
        GameObject bg = GameObject.Find(GameConstants.GAME_BG);
        Transform bgSpriteTrans = bg.GetComponent<Transform>();

        LayerManager mgr = Camera.main.GetComponent<LayerManager>();
        mgr.addTransformOnLayer(bgSpriteTrans, LayerManager.backgroundLayer);
        GameManager.getInstance().setLayerManager(mgr);
        GameManager.getInstance().addMouseListener(new COTK.Controllers.BattleDragListener());
        GameManager.getInstance().addMouseListener(new COTK.Controllers.ScaleListener());

        GameObject anchorLT = GameObject.Find("anchorLT");
        GameObject anchorLB = GameObject.Find("anchorLB");
        GameObject anchorRT = GameObject.Find("anchorRT");
        GameObject anchorRB = GameObject.Find("anchorRB");
        GameObject anchorCT = GameObject.Find("anchorCT");
        GameObject ui = GameObject.Find("UICamera");
        Camera uiCam = ui.GetComponent<Camera>();
        // Each anchor is placed relative to the UI camera's view, so UI hung under it follows that
        // screen edge.
        anchorLT.ScreenPlacement(ScreenPosition.UpperLeft, uiCam);
        anchorLB.ScreenPlacement(ScreenPosition.LowerLeft, uiCam);
        anchorRT.ScreenPlacement(ScreenPosition.UpperRight, uiCam);
        anchorRB.ScreenPlacement(ScreenPosition.LowerRight, uiCam);
        anchorCT.ScreenPlacement(ScreenPosition.Middle, uiCam);

        AudioManager.getInstance().Play("bgm_search", true);

    }
}
