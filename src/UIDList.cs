/*
 * Builds a scrolling list of name buttons, keeps one highlighted and reports each selection by
 * name. SetContents clones the template button into the grid once per name and pairs each clone
 * with a Wraper. The Wraper moves the highlight, calls the caller's callback and copies the name
 * onto an optional parent button, and that parent button toggles the list's visibility. Arrow keys
 * step the selection through the same Wraper path and scroll one cell when it leaves view.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIDList : MonoBehaviour {

	public UIGrid grid;
	public UIDButton button;
	private Action<string> callBack;
	public UIDButton brightB;
	public string brightName;
	public UIDButton parentButton;
	public bool parentButtonVisible=false;
	private List<string> names;
	private List<Wraper> wrapers;

	private UIScrollView scrollView;
	private UIPanel panel;
	// Use this for initialization
	void Start () {
		scrollView= grid.transform.parent.GetComponent<UIScrollView>();
		panel=grid.transform.parent.GetComponent<UIPanel>() ;
	}

	public void SetParentButton(UIDButton parentButton){
		this.parentButton=parentButton;
		// Each click flips the list's visibility and the parent's highlight together; when shown,
		// the grid lays out its children again.
		parentButton.RegisterClick(()=>{ 
			parentButtonVisible=!parentButtonVisible;
			gameObject.SetActive(parentButtonVisible);
			parentButton.BrightButton(parentButtonVisible);
			if(parentButtonVisible){
				grid.enabled=true;
				grid.Reposition();
			}
		});
		parentButton.buttonName.text=brightName;
	}

	/// <summary>
	/// Returns the first name, which starts highlighted, or an empty string for an empty list.
	/// </summary>
	public string SetContents(List<string> names,Action<string> callBack){
		Clear();
		this.names=names;
		wrapers= new List<Wraper>();
		this.callBack=callBack;
		brightB=null;
		brightName=string.Empty;
		foreach(string name in names){
			GameObject go= Instantiate(button.gameObject) as GameObject;
			UIDButton b= go.GetComponent<UIDButton>();
			b.buttonName.text=name;
			Wraper w= new Wraper(name,callBack,b,this);
			b.RegisterClick(()=>w.OnClick());
			go.transform.parent=grid.transform;
			go.transform.localScale=Vector3.one;
			go.transform.localPosition=Vector3.zero;
			go.SetActive(true);
			if(brightName.Equals(string.Empty)){
				b.BrightButton(true);
				brightB=b;
				brightName=name;
			}
			wrapers.Add(w);
		}

		grid.enabled=true;
		grid.repositionNow=true;
		grid.Reposition();
		if(parentButton!=null){
			parentButton.buttonName.text=brightName;
		}
		return brightName;
	}

	public void Clear(){
		scrollView= grid.transform.parent.GetComponent<UIScrollView>();
		// Moves back by the current y offset so the new list starts at the top.
		scrollView.MoveRelative(new Vector3(0,-scrollView.transform.localPosition.y,0));
		panel=grid.transform.parent.GetComponent<UIPanel>() ;
		// Destroy takes effect at the end of the frame, so childCount stays fixed during this
		// loop.
		for(int i=0;i<grid.transform.childCount;i++){
			Destroy(grid.transform.GetChild(i).gameObject);
		}
		if(names!=null){
			names=new List<string>();
		}
		if(wrapers!=null){
			wrapers.Clear();
		}
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.UpArrow)){
			Debug.Log("up");
			int i= names.IndexOf(brightName);
			if(i>0){
				i--;
				wrapers[i].OnClick(true);
				if(scrollView.transform.localPosition.y>i*grid.cellHeight){
					scrollView.MoveRelative(new Vector3(0,-grid.cellHeight,0));
				}
			}
		}

		if(Input.GetKeyUp(KeyCode.DownArrow)){
			Debug.Log("down");
			int i= names.IndexOf(brightName);
			if(i< names.Count-1){
				i++;
				wrapers[i].OnClick(true);
				// With cellHeight 40, panel height 200 and offset 0, moving to row 5 gives 160 <
				// 200 and scrolls one cell; row 4 gives 160 < 160 and does not.
				if(scrollView.transform.localPosition.y+panel.height-grid.cellHeight<i*grid.cellHeight){
					scrollView.MoveRelative(new Vector3(0,grid.cellHeight,0));
				}
			}

		}
	}


	private class Wraper{
		public Wraper(string name,Action<string> callBack,UIDButton uiButton,UIDList uiDList){
			this.name=name;
			this.callBack=callBack;
			this.uiButton=uiButton;
			this.uiDList=uiDList;
		}
		string name;
		Action<string> callBack;
		UIDButton uiButton;
		UIDList uiDList;
		public void OnClick(bool dlistVisible=false){
			// brightB must already be set, which SetContents ensures for a non-empty list.
			uiDList.brightB.BrightButton(false);
			uiButton.BrightButton(true);
			callBack(name);
			uiDList.brightB=uiButton;
			uiDList.brightName=name;
			if(uiDList.parentButton!=null){
				uiDList.parentButton.buttonName.text=name;
			}
		}
	}
}
