/*
 * RuleTxt carries a title and a description and turns each literal backslash-n pair in the
 * description into a real line break. PopArenaRulePanel takes a RuleTxt as its open argument,
 * loads the rule menu prefab, wires its close button and writes the title and description once the
 * menu is instantiated.
 */
using System;
using utils;
using model;
using UnityEngine;

    public struct RuleTxt
    {
        public string title;
		public string desc;
		public RuleTxt(string title, string desc)
		{
			this.title = title;
			// desc must not be null, because Replace is called on it directly.
			this.desc = desc.Replace("\\n", "\n");
		}
    }
    public class PopArenaRulePanel : PopManager
    {
        protected const string UI_PREFAB = "PopArenaRuleMenu";
        protected PopArenaRuleMenu menu;

        protected HeroHeadPrefab heroList;

        protected GameObject window;

        protected bool needRefresh = false;
        protected bool MenuLoaded = false;

		private RuleTxt txt;
        public override void destory(object arg)
        {
            if (menu != null)
            {
                menu.close();
            }
            GameObject.Destroy(this.gameObject);
        }
        public override void open(object arg)
        {
            if (arg != null)
            {
				// The argument must be a boxed RuleTxt; with null, txt keeps its default, whose
				// title and desc are null.
				txt = (RuleTxt)arg;
            }
            ui.UIManager.getInstance().openUI(new string[] { UI_PREFAB }, new ui.OnOpenComplete(this.onOpenCompleted),
                new ui.OnInstantiateOver[] { new ui.OnInstantiateOver(this.onInstantiated) }, anchor, true);
        }
        void onOpenCompleted(GameObject go)
        {
        }
        void onInstantiated(GameObject window)
        {
            this.window = window;
            if (this.window != null)
            {
                menu = this.window.GetComponent<PopArenaRuleMenu>();
                menu.registCloseClick(close);

                MenuLoaded = true;

                needRefresh = true;

				menu.setName(txt.title);

				menu.setDesc(txt.desc);
            }
        }
    }
