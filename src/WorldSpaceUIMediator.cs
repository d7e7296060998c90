/*
 * When constructed, casts its view object to SpaceworldUITestView, shows Button_1 at the view
 * root's position and rotation at half scale, and shows HelloText whenever Test1 is clicked.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class WorldSpaceUIMediator : Mediatorx ,IMediator
{

	public SpaceworldUITestView view;
	public WorldSpaceUIMediator(string mediatorName, object obj) : base(mediatorName, obj)
	{
		// as gives null for any other type, and the next line then throws.
		view = obj as SpaceworldUITestView;
		view.showWSUI("Button_1",view.viewRoot.transform.position,view.viewRoot.transform.rotation,new Vector3(0.5f,0.5f,0.5f));
		view.Test1.onClick.AddListener (() =>
		{
			view.showWSUI("HelloText");
		});
	}


}
