/*
 * Animation contract: play, pause, restore and stop it, control its speed, wrap mode and twinkle
 * window, and attach handlers at key times that fire either on every pass or only once.
 */
using UnityEngine;

namespace animation.anims
{
	public interface IAnim
	{
		void play();

		void setSpeed(float speed);

		float getSpeed();

		float getTotalTime();

		void AddLastingEvent(float KeyTime, AnimEventHandler animEventH);

		void AddOnceEvent(float KeyTime, AnimEventHandler animEventH);

		void setWrapMode(WrapMode mode);

		void setTwinkle(float startTime, float endTime);

		void pause();

		void restore();

		void stop();

		bool isOnce();

		bool isPlaying();

		Transform getOwner();

		string getName();
	}
}
