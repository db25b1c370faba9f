/// <summary>
/// Callback interface that receives the tapped GUIWrapper when a button is clicked.
/// </summary>
public interface OnGUITapListener
{

	void onClickButton (GUIWrapper button);

}
