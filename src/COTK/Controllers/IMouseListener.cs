/*
 * Declares the callbacks a pointer listener implements: press and release with screen and world
 * points, raycast hit tests, move updates and game events.
 */
using UnityEngine;

using model;

namespace COTK.Controllers
{
	public interface IMouseListener
	{
		//点击
		void onDown(Vector2 clickPoint,Vector3 hitPoint);

		//松开
		void onRelease(Vector2 clickPoint,Vector3 hitPoint);

		//当多点触摸，改变焦点
		bool isActive(RaycastHit[] hits);//true，则碰撞
		//是否需要更新,返回true，则继续更新，否则不更新
		bool updateMouse(Vector2 mousePoint,Vector3 hitPoint);

		//当模型设置为激活状态后，需要判断是否为碰撞目标;true，则设置为焦点
		bool isTarget(Transform t);

		//游戏消息
		void onGameEvent(GameEvent evt);
	}
}
