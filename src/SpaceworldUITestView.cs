/*
 * A UI view that loads a world-space test prefab from Resources on registration, and on init finds
 * the child Button_1 and builds and registers a WorldSpaceUIMediator with Facadex. Button_1 has to
 * be looked up before the mediator is built, since the mediator's constructor adds a click
 * listener to Test1.
 */
using UnityEngine;
using UnityEngine.UI;
public class SpaceworldUITestView :  UIView
{
	private Button test1;

	public Button Test1
	{
		get{ return test1;}
		set{ test1 = value;}
	}
    public SpaceworldUITestView()
    {
    }

	public override void OnRegister (UIViewType viewType, UIType uiType)
	{
		base.OnRegister (viewType, uiType);
		viewRootCache = Resources.Load<GameObject>("Prefab/UI/SpaceWorld/Image_TestView");
	}

	public override void OnInit ()
	{
		base.OnInit ();
		test1 = TransformHelper.GetChild (viewRoot.transform, "Button_1").GetComponent<Button> ();

		ThisMediator = new WorldSpaceUIMediator("SPACEWORLD_MADIATOR",this);
		Facadex.Instance.RegisterMediator(ThisMediator);
	}

}
