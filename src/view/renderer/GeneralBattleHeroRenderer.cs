/*
 * Draws one battle hero. It requests the 3D model from the model factory and places the shadow
 * right away. When the model arrives, it gets the animation state machine and adapter from the
 * caller, builds the HP bar and attaches a StatusTipListener. Each frame, update shows the bar
 * when HP changes and moves the animation to match the model's state. That work is skipped until
 * the model has loaded and while paused. Game events turn labels on at battle start and, on win or
 * loss, turn them off and play the idle animation.
 */
using UnityEngine;
using System.Collections.Generic;
using model;
using model.hero;
using animation;
using COTK;
using COTK.Models;

namespace view.renderer
{
	public class GeneralBattleHeroRenderer : IBattleUnitRenderer, model.IObserver<model.GameEvent>
	{
	    protected
	    HeroUnitModel model;    
		protected HeroConfig heroC;
		/// <summary>
		/// Hero size is the constructor scale times the config size. It scales the collider and,
		/// when enabled, the HP bar.
		/// </summary>
		protected float size = 1.0f;
		protected AnimationStateMachine stateMachine;
		protected Transform root;
		protected COTK.Controllers.BaseAnimationStateAdapter animationStateAdapter;
		protected GameObject heroModel3D = null;
		protected UIHeroBar heroBar;
		protected GameObject shadow;
		
		/// <summary>
		/// HP seen when the bar was last updated. A change against the model's HP makes the bar
		/// show.
		/// </summary>
		protected int currentHP;
		/// <summary>
		/// Model state last pushed to the animation. It is compared each frame.
		/// </summary>
		protected BattleUnitState currentState;
		protected OnModelCreateOver createCallback;
		/// <summary>
		/// Effect objects registered through addFxObj. The list is null until OnModelCreated runs.
		/// </summary>
		protected List<GameObject> fxObjs;// all effects in current fight.
		
		/// <summary>
		/// Set only once OnModelCreated finishes. Until then update skips animation work.
		/// </summary>
		protected bool isInit = false;
		
		protected bool isModel3DVisible = false;
		
		protected readonly int hpUpdateTurnMax = 200;
		
		private bool isPause = false;
		
		protected int hpUpdateTurn = 0;
		
		/// <summary>
		/// When false, HP changes no longer show the bar.
		/// </summary>
		protected bool permitBarVisible = false;
		

		
		protected bool IsHeroBarSizeChange = false;
		
		protected COTK.Managers.HeroLabelManager labelMgr;
		
		protected COTK.Views.StatusTipListener statusListener;
		
		public GeneralBattleHeroRenderer(Transform root, HeroUnitModel model, int modelID, 
		                                 OnModelCreateOver createCallback,
		                                 float scale = 1.0f,
		                                 bool IsHeroBarSizeChange = false)
		{
			
			this.model = model;
			
			// Registers before anything else, so game events reach update(IObservable, GameEvent).
			model.addObserver(this);
			
			labelMgr = root.GetComponent<COTK.Managers.HeroLabelManager>();
			this.root = root;
			this.heroC = GameManager.getInstance().getConfig().getHeroConfig(modelID);
			this.createCallback = createCallback;
			
            // The model is handed back later through OnModelCreated. Until then heroModel3D and
            // stateMachine stay null.
            modelFactory.GeneralModelFactory.getInstance().create3DModel(root, heroC, scale, OnModelCreated, 3000);

		    size = scale * heroC.getSize();
            

            this.IsHeroBarSizeChange = IsHeroBarSizeChange;
            
            // The collider radius is multiplied by size once per construction. For example, 0.5
            // with size 1.2 becomes 0.6. GetRadius returns this scaled value.
            root.GetComponent<CapsuleCollider>().radius *= size;

            InitShadow();

		}
		
        static readonly string SHADOW_PATH = "prefabs/shadow";
		protected void OnModelCreated(GameObject heroModel3D)
		{

			this.heroModel3D = heroModel3D;
			
			isModel3DVisible = true;
			
			fxObjs = new List<GameObject>();
			
			if(createCallback != null)
			{
				// The caller supplies the state machine and adapter through out parameters. The
				// adapter is then given addFxObj so it can register effect objects. Without a
				// callback, both stay null.
				createCallback(heroModel3D, out stateMachine, out animationStateAdapter);
				
			    animationStateAdapter.Init(this.addFxObj);
			}
		    
		    currentState = BattleUnitState.ATTACK_IDEL;
		    
		    // The bar is built only now, because it is placed at the model's head bone.
		    initHeroBar();

			isInit = true;
		}



        void InitShadow()
        {
            shadow = GameObject.Instantiate(Resources.Load(SHADOW_PATH)) as GameObject;
            shadow.transform.parent = model.getRoot();
            shadow.transform.localPosition = Vector3.zero;
        }

		/// <summary>
		/// Currently has no body.
		/// </summary>
		public void SetModel3dSize(float size)
		{

		}
		
		/// <summary>
		/// Needs OnModelCreated to have run first, since fxObjs is created there. Repeated objects
		/// are stored once.
		/// </summary>
		public void addFxObj(GameObject fxObj)
		{
		    if(!fxObjs.Contains(fxObj))
            {
                fxObjs.Add(fxObj);
            }
		}
		
		/// <summary>
		/// Does nothing until the model exists. The shadow renderer and status popups follow the
		/// same visibility.
		/// </summary>
		public override void SetVisible(bool visible)
		{
			if(heroModel3D != null)
			{
				heroModel3D.SetActive (visible);
				
				foreach(var item in fxObjs)
				{
					if(item != null)
						item.SetActive(false);
				}
				
				isModel3DVisible = visible;
				
				PermitHeroBarVisible(visible);
				
				shadow.renderer.enabled = visible;

			    if (statusListener != null)
			    {
			        statusListener.SetStatusEnable(visible);
			    }

			}
		}
		
		public override void pause()
		{
			isPause = true;
			
			if(stateMachine != null)
			{
				stateMachine.pause();
			}
			
			if(heroModel3D != null)
			{
				utils.ParticleUtils.pauseParticleSystem(heroModel3D.transform);
			}
		}
		
		public override void restore()
		{
			// Only undoes an earlier pause, so calling restore twice or without a pause does
			// nothing.
			if(isPause)
			{
				isPause = false;

				if(stateMachine != null)
				{
					stateMachine.restore();
				}
				
				if(heroModel3D != null)
				{
					utils.ParticleUtils.restoreParticleSystem(heroModel3D.transform);
				}
			}
		}
		
		/// <summary>
		/// Revoking the permission hides a visible bar at once. Granting it does not show the bar
		/// until HP next changes.
		/// </summary>
		public void PermitHeroBarVisible(bool permitBarVisible)
		{
			this.permitBarVisible = permitBarVisible;
			if(heroBar != null && !permitBarVisible && heroBar.IsVisible)
			   heroBar.SetBarVisibel(false);
		}
		
		public override void update ()
		{
			
            /*** 血条的显示与隐藏 ***/
			if(heroBar != null)
			{
			    // For example, 30 HP of 120 sets the bar to 0.25. Caching currentHP makes the bar
			    // show once per change.
			    if(this.model.getHP() != currentHP && permitBarVisible)
			    {
			        heroBar.SetBarVisibel(true);
			        heroBar.ResetVisibleTurn();
			        heroBar.setBarSize((float)this.model.getHP()/this.model.getTotalHP());
			        currentHP = this.model.getHP();
			    }
			    
				// Runs every frame so the bar can hide itself after its visible time.
				heroBar.CheckVisible();
			}
			
			if(isInit && !isPause)
			{
				
				if(heroModel3D != null)
				{
					// currentState is updated even when the adapter has no state for it. This
					// avoids retrying a state that has no animation.
					if(this.model.getState() != currentState)
					{
						BaseAnimationState state = animationStateAdapter.getState(this.model.getState());
						if(state != null)
						{
							if(isModel3DVisible)
								stateMachine.changeState(state);
							else
								Debug.LogError("Can't change state when model3d unvisible");
						}
						
						currentState = this.model.getState();
					}
				}
				
				// Advances the current animation state each frame.
				if(stateMachine != null)
					stateMachine.act();
			}
		}
		
		
		protected void initHeroBar()
		{
			GameObject UIHerobarGameObj = GameObject.Instantiate(Resources.Load("prefabs/UIHeroBar")) as GameObject;
			UIHerobarGameObj.transform.parent = this.model.getRoot();

		    // The bar is placed just above and left of the head bone. If the model has no head
		    // bone, the model root is used instead and the model ID is logged.
		    Transform HeroHeadGameObj = utils.FindTransformByName.findChild(heroModel3D.transform, "Bip01 HeadNub");
		    
		    if (HeroHeadGameObj == null)
		    {
		        Debug.Log("Error model: " + model.ModelID);
		        HeroHeadGameObj = heroModel3D.transform;
		    }

		    UIHerobarGameObj.transform.position = HeroHeadGameObj.position + new Vector3(-0.18f, 0.2f, 0.0f);
			
			if (IsHeroBarSizeChange)
                UIHerobarGameObj.transform.localScale = UIHerobarGameObj.transform.localScale * size;
			
			heroBar = UIHerobarGameObj.GetComponent<UIHeroBar>();
			
			// Blue-side heroes get one bar colour and all other sides get the other.
			if(this.model.getGameSide() == GameSide.GAME_SIDE_BLUE)
				heroBar.setBarColor(false);
			else
				heroBar.setBarColor(true);
			
			heroBar.SetBarVisibel(false);
			
			// Caching the current HP keeps the first update from showing the bar.
			currentHP = model.getHP();
			
			hpUpdateTurn = 0;
			
			permitBarVisible = true;


			// The popup listener hangs off the bar's transform and observes the model's character.
			// It is enabled right away.
			model.character.addObserver(statusListener = new COTK.Views.StatusTipListener(heroBar.transform, labelMgr, model.getGameSide()));
		    statusListener.SetStatusEnable(true);
		    if (labelMgr != null)
		    {
		        labelMgr.SetShowRoot(heroBar.transform);
		    }

		}
		
        public override void SetDirection(Vector3 dir)
        {
            if (heroModel3D != null)
                heroModel3D.transform.LookAt(heroModel3D.transform.position + dir, Vector3.up);
        }

        public override Material GetMaterial()
        {
            if (heroModel3D != null && heroModel3D.transform.renderer != null)
            {
                return heroModel3D.transform.renderer.sharedMaterial;
            }

            return null;
        }

        public override void SetMaterial(Material mat)
        {
            if (heroModel3D != null && heroModel3D.transform.renderer != null)
            {
                heroModel3D.transform.renderer.sharedMaterial = mat;
            }
        }

        /// <summary>
        /// BATTLE_READY turns labels on. Winning the scene or losing turns them off and switches
        /// the animation to IDLE.
        /// </summary>
        public void update(IObservable<GameEvent> notifier, GameEvent evt)
        {
            if (evt.getName() == EventConstants.BATTLE_READY)
            {
                if (labelMgr != null)
                {
                    labelMgr.SetEnable(true);
                }
            }
            else if (evt.getName() == EventConstants.BATTLE_SCENE_CONQUER|| evt.getName() == EventConstants.BATTLE_LOSE)
            {
                if (labelMgr != null)
                {
                    labelMgr.SetEnable(false);
                }
                if (stateMachine != null && adapter != null)
                {
                    stateMachine.changeState(adapter.getState(BattleUnitState.IDLE));
                }
            }
        }

        /// <summary>
        /// Returns 0 when there is no root or no capsule collider.
        /// </summary>
        public override float GetRadius()
        {
            if (root != null)
            {
                CapsuleCollider col = root.GetComponent<CapsuleCollider>();
                if (col != null)
                {
                    return col.radius;
                }
            }

            return 0;
        }


        /// <summary>
        /// Forces an animation without touching currentState. The forced animation stays until the
        /// model's state changes.
        /// </summary>
        public override void ChangeShowState(BattleUnitState state)
        {

            BaseAnimationState aniState = animationStateAdapter.getState(state);
            if (aniState != null)
            {
                if (isModel3DVisible)
                    stateMachine.changeState(aniState);
                else
                    Debug.LogError("Can't change state when model3d unvisible");
            }
        }

        public override void HideShadow()
        {
            if (shadow != null)
            {
                shadow.SetActive(false);
            }
        }
    }
}
