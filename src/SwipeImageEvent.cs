/*
 * Turns vertical swipes that begin on a UI element tagged "UIFrame" into top or bottom actions on
 * the summon controller. The start handler sets isHave, and the end handler acts on it.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class SwipeImageEvent : MonoBehaviour
{
	public SummonController _summonCon;
	bool isHave;

	void OnEnable()
	{
		EasyTouch.On_SwipeStart += On_SwipeStart;
		EasyTouch.On_Swipe += On_Swipe;
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
	}

	void OnDisable()
	{
		UnsubscribeEvent();
	}

	void OnDestroy()
	{
		UnsubscribeEvent();
	}

	void UnsubscribeEvent()
	{
		EasyTouch.On_SwipeStart -= On_SwipeStart;
		EasyTouch.On_Swipe -= On_Swipe;
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
	}

	void On_SwipeStart(Gesture gesture)
	{
		if(gesture != null && gesture.pickedUIElement != null)
		{
			if(gesture.pickedUIElement.CompareTag("UIFrame"))
			{
				isHave = true;
			}
		}
	}

	void On_Swipe(Gesture gesture)
	{
		
	}

	void On_SwipeEnd(Gesture gesture)
	{
		if(isHave == true)
		{
			float angle = gesture.GetSwipeOrDragAngle();
			switch (gesture.swipe.ToString())
			{
			case "Up":
				_summonCon.OnclickTop();
				break;
			case "Down":
				_summonCon.OnclickBot();
				break;
			}
		}
		// This is cleared after every swipe end, so a later swipe that starts elsewhere cannot
		// reuse an earlier flag.
		isHave = false;
	}
}
