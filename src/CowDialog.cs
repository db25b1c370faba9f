/*
 * Plays a scripted conversation between character windows. It turns a static table of named steps
 * into legacy Animation clips and plays them one after another. Start picks the stage for playCow
 * and converts every step, in table order, into a clip named action0, action1, and so on. It then
 * appends a clip that fires endDialog and starts the first clip. Update advances whenever nothing
 * is playing: at once normally, or only on a fresh screen press after a text clip's pauseNext
 * event has set pause. endDialog stops the advancing and either loads another scene additively or
 * hands control back to the running game.
 */
using System;
using UnityEngine;

/// <summary>
/// Needs an Animation component on the same GameObject, reached through the legacy animation
/// property. Every curve path is relative to this GameObject. That covers the table's window_cowNN
/// children, their cow and icon_base sub-children, and the shared Text and next children.
/// </summary>
public class CowDialog : MonoBehaviour {
	/// <summary>
	/// Static, so it is shared by every instance and keeps its value across scene loads. It must be
	/// set before this component's Start runs, because Start reads it once to choose a stage. Its
	/// integer value minus one indexes animationSequence, so it has to convert to a number from 1
	/// through 8.
	/// </summary>
	public static COW_ID playCow = COW_ID.SIMPLE_COW;
	
	public COW_ID cow;
	/// <summary>
	/// Index of the next clip to play. playNext builds the name "action" + currentSequence and then
	/// increments it, so once the end clip is queued it equals totalSequence.
	/// </summary>
	private int currentSequence;
	/// <summary>
	/// Number of clips Start registered, the end clip included. The clips are named action0 through
	/// action(totalSequence - 1), and playNext never queues a name at or past this count.
	/// </summary>
	private int totalSequence;
	/// <summary>
	/// Set by the pauseNext animation event that non-zero text clips fire, and cleared by playNext.
	/// While it is true and nothing plays, Update waits for a press instead of advancing on its
	/// own.
	/// </summary>
	private bool pause;
	/// <summary>
	/// Set once by endDialog. After that Update never advances again, and nothing in this class
	/// clears it.
	/// </summary>
	private bool end;
	/// <summary>
	/// Last press state seen, used to detect a press edge. Start seeds it so a touch already held
	/// when the dialog opens does not count as a press. Update refreshes it only while waiting in
	/// pause.
	/// </summary>
	private bool oldPush;
	
	/// <summary>
	/// Eight stages, one per conversation, picked by playCow minus one. Each CowDialogData names a
	/// child path and lists CowDialogAction entries, each a duration in seconds and an action name.
	/// Start flattens the chosen stage into one clip per action, keeping table order, so the table
	/// order is the play order. Names must match the strings Start tests exactly; an unmatched name
	/// silently adds no clip. Durations set the clip length for slide, color, icon and head steps,
	/// but not for showText steps.
	/// </summary>
	private static CowDialogStage[] animationSequence =
	{
		new CowDialogStage
		(
			new CowDialogData("window_cow01", new CowDialogAction(1.0f, "showCenterLeft")),
			new CowDialogData("window_cow02", new CowDialogAction(1.0f, "showCenterRight"), new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showIcon_admiration"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(3.0f, "showText_1"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_admiration"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(1.0f, "showText_2"), new CowDialogAction(0.01f, "showText_0")),
			new CowDialogData("window_cow01", new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "hideIcon_question"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_3"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.01f, "showIcon_question"), new CowDialogAction(2.0f, "showText_4"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_question"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_5"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "showIcon_blob"), new CowDialogAction(2.0f, "showText_6"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_blob"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(2.0f, "showText_7"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_8"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_9"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_10"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_11"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_2"), new CowDialogAction(1.0f, "showText_12"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_13"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.01f, "showIcon_question"), new CowDialogAction(2.0f, "showText_14"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "hideIcon_question"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_15"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_16"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive"), new CowDialogAction(0.1f, "showText_0"))
		),
		new CowDialogStage
		(
			new CowDialogData("window_cow01", new CowDialogAction(1.0f, "showTopLeft")),
			new CowDialogData("window_cow03", new CowDialogAction(1.0f, "showCenterRight"), new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_1"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.3f, "active"), new CowDialogAction(1.0f, "showText_2"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(1.0f, "showBottomLeft"), new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_3"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow03", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.01f, "showIcon_question"), new CowDialogAction(2.0f, "showText_4"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_question"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_5"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(2.0f, "showText_6"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow03", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(2.0f, "showText_7"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_8"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow03", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_2"), new CowDialogAction(2.0f, "showText_9"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_2"), new CowDialogAction(0.01f, "showIcon_blob"), new CowDialogAction(2.0f, "showText_10"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "hideIcon_blob"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_11"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow03", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_2"), new CowDialogAction(1.0f, "showText_12"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_13"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow03", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_2"), new CowDialogAction(2.0f, "showText_14"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive"))
		),
		new CowDialogStage
		(
			new CowDialogData("window_cow03", new CowDialogAction(1.0f, "showTopLeft")),
			new CowDialogData("window_cow04", new CowDialogAction(1.0f, "showTopRight"), new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showIcon_admiration"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(3.0f, "showText_1"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_admiration"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow03", new CowDialogAction(0.3f, "active"), new CowDialogAction(1.0f, "showText_2"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow04", new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_3"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(1.0f, "showBottomLeft"), new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.01f, "showIcon_question"), new CowDialogAction(2.0f, "showText_4"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_question"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow04", new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_5"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showIcon_blob"), new CowDialogAction(2.0f, "showText_6"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_blob"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow04", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(2.0f, "showText_7"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(1.0f, "showBottomRight"), new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_8"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow04", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_9"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow03", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(2.0f, "showText_10"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow04", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.01f, "showIcon_admiration"), new CowDialogAction(2.0f, "showText_11"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "hideIcon_admiration"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(1.0f, "showText_12"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow04", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_2"), new CowDialogAction(2.0f, "showText_13"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow04", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(2.0f, "showText_14"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_15"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow04", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showIcon_question"), new CowDialogAction(2.0f, "showText_16"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_question"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_17"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow04", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(2.0f, "showText_18"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive"))
		),
		new CowDialogStage
		(
			new CowDialogData("window_cow01", new CowDialogAction(0.01f, "showHead_2"), new CowDialogAction(1.0f, "showTopLeft")),
			new CowDialogData("window_cow05", new CowDialogAction(1.0f, "showTopRight"), new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showIcon_admiration"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(3.0f, "showText_1"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_admiration"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "active"), new CowDialogAction(1.0f, "showText_2"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow05", new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_3"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow04", new CowDialogAction(1.0f, "showBottomLeft"), new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.01f, "showIcon_admiration"), new CowDialogAction(2.0f, "showText_4"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_admiration"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow05", new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_5"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(1.0f, "showBottomRight"), new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.01f, "showIcon_ray"), new CowDialogAction(2.0f, "showText_6"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "hideIcon_ray"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_7"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow05", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_8"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow03", new CowDialogAction(1.0f, "showCenter"), new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_9"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow05", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showIcon_blob"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(2.0f, "showText_10"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "hideIcon_blob"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_11"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow05", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showIcon_question"), new CowDialogAction(1.0f, "showText_12"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_question"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_13"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive"))
		),
		new CowDialogStage
		(
			new CowDialogData("window_cow01", new CowDialogAction(1.0f, "showTopLeft")),
			new CowDialogData("window_cow06", new CowDialogAction(1.0f, "showTopRight"), new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_1"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(1.0f, "showText_2"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow06", new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_3"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(1.0f, "showBottomLeft")),
			new CowDialogData("window_cow06", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.01f, "showIcon_admiration"), new CowDialogAction(2.0f, "showText_4"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_admiration"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_5"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow06", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showIcon_admiration"), new CowDialogAction(2.0f, "showText_6"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "hideIcon_admiration"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_7"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow05", new CowDialogAction(1.0f, "showBottomRight"), new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_8"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow03", new CowDialogAction(1.0f, "showCenter"), new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_9"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_2"), new CowDialogAction(2.0f, "showText_10"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow06", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_2"), new CowDialogAction(0.01f, "showIcon_admiration"), new CowDialogAction(2.0f, "showText_11"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "hideIcon_admiration"), new CowDialogAction(0.3f, "deactive"))
		),
		new CowDialogStage
		(
			new CowDialogData("window_cow01", new CowDialogAction(1.0f, "showTopLeft")),
			new CowDialogData("window_cow07", new CowDialogAction(0.01f, "showHead_2"), new CowDialogAction(1.0f, "showTopRight"), new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_1"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(1.0f, "showText_2"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow05", new CowDialogAction(1.0f, "showBottomLeft"), new CowDialogAction(0.01f, "showIcon_question"), new CowDialogAction(0.3f, "active"), new CowDialogAction(1.0f, "showText_3"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_question"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow07", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_4"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow04", new CowDialogAction(1.0f, "showBottomRight"), new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.01f, "showIcon_admiration"), new CowDialogAction(3.0f, "showText_5"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "hideIcon_admiration"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow07", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "showIcon_admiration"), new CowDialogAction(2.0f, "showText_6"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "hideIcon_admiration"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow05", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_7"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow07", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "showIcon_ray"), new CowDialogAction(2.0f, "showText_8"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_ray"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow05", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_2"), new CowDialogAction(0.01f, "showIcon_admiration"), new CowDialogAction(2.0f, "showText_9"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "hideIcon_admiration"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow07", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_2"), new CowDialogAction(2.0f, "showText_10"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow07", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "showIcon_lamp"), new CowDialogAction(2.0f, "showText_11"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_lamp"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.01f, "showIcon_admiration"), new CowDialogAction(2.0f, "showText_12"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "hideIcon_admiration"), new CowDialogAction(0.3f, "deactive"))
		),
		new CowDialogStage
		(
			new CowDialogData("window_cow01", new CowDialogAction(1.0f, "showTopLeft")),
			new CowDialogData("window_cow08", new CowDialogAction(1.0f, "showTopRight"), new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_1"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_2"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow08", new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_3"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow08", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(1.0f, "showText_4"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(1.0f, "showBottomLeft"), new CowDialogAction(0.3f, "active"), new CowDialogAction(1.0f, "showText_5"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow08", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.01f, "showIcon_question"), new CowDialogAction(2.0f, "showText_6"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "hideIcon_question"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow03", new CowDialogAction(1.0f, "showBottomRight"), new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.01f, "showIcon_question"), new CowDialogAction(3.0f, "showText_7"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "hideIcon_question"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_8"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow06", new CowDialogAction(1.0f, "showCenter"), new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_9"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_2"), new CowDialogAction(2.0f, "showText_10"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow06", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_11"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(2.0f, "showText_12"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow08", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showIcon_admiration"), new CowDialogAction(2.0f, "showText_13"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_admiration"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_14"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow08", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_15"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive"))
		),
		new CowDialogStage
		(
			new CowDialogData("window_cow01", new CowDialogAction(1.0f, "showTopLeft")),
			new CowDialogData("window_cow09", new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(1.0f, "showTopRight"), new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_1"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(3.0f, "showText_2"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow09", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(3.0f, "showText_3"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.01f, "showIcon_blob")),
			new CowDialogData("window_cow09", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(3.0f, "showText_4"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.01f, "hideIcon_blob")),
			new CowDialogData("window_cow09", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(1.0f, "showText_5"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow05", new CowDialogAction(1.0f, "showBottomLeft"), new CowDialogAction(0.3f, "active"), new CowDialogAction(1.0f, "showText_6"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(1.0f, "showBottomRight"), new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_7"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow06", new CowDialogAction(1.0f, "showCenter"), new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.01f, "showIcon_admiration"), new CowDialogAction(3.0f, "showText_8"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.01f, "hideIcon_admiration"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.01f, "showIcon_ray"), new CowDialogAction(2.0f, "showText_9"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_ray"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(2.0f, "showText_10"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showIcon_ray"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(2.0f, "showText_11"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_ray"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow01", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_12"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow09", new CowDialogAction(0.3f, "active"), new CowDialogAction(2.0f, "showText_13"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow09", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(0.01f, "showIcon_admiration"), new CowDialogAction(2.0f, "showText_14"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_admiration"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow06", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showHead_1"), new CowDialogAction(2.0f, "showText_15"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "showHead_0"), new CowDialogAction(0.3f, "deactive")),
			new CowDialogData("window_cow02", new CowDialogAction(0.3f, "active"), new CowDialogAction(0.01f, "showIcon_ray"), new CowDialogAction(2.0f, "showText_16"), new CowDialogAction(0.01f, "showText_0"), new CowDialogAction(0.01f, "hideIcon_ray"), new CowDialogAction(0.3f, "deactive"))
		)
	};
	
	private void Awake () {
	}
	
	/// <summary>
	/// Builds every clip before the first playNext, because playNext only refers to clips by name.
	/// This runs once per component, so changing playCow afterwards does not rebuild the clips of a
	/// dialog already started.
	/// </summary>
	private void Start () {
		// Running clip counter shared by all entries of the stage. Post-increment gives the first
		// clip the name "action0" and leaves i at one past the last name used, which later becomes
		// totalSequence.
		int i = 0;
		// Example: with (int)playCow equal to 3 the index is 2. That is the stage whose first
		// entry slides window_cow03 in with showTopLeft. A value of 0, or one above 8, would index
		// outside the eight stages.
		for (int seq = 0; seq < animationSequence[((int) playCow) - 1].cowDialogData.Length; seq ++) {
			CowDialogData data = animationSequence[((int) playCow) - 1].cowDialogData[seq];
			// Curve binding path for this entry's clips. It is relative to this GameObject, so a
			// renamed or moved window child leaves its curves with nothing to drive.
			string path = data.relativePath;
			
			// Actions of one entry are converted in their listed order. Their clips therefore play
			// in that order too, for example active before showText and deactive after it.
			for (int j = 0; j < data.actions.Length; j ++) {
				CowDialogAction action = data.actions[j];
				
				// The branches form three separate if chains: center, top, then bottom through
				// showText. Each name is tested against all three chains. The tests are exact
				// comparisons or distinct prefixes, so each name used in the table matches one
				// branch only and yields exactly one clip.
				if (action.action == "showCenterRight") {
					// Slides x linearly from -15 to -3.8 over the step's duration. With a duration
					// of 1.0, x is -9.4 at 0.5 s. y gets a flat curve at 1.0, so the clip also
					// pins the window to that row while it slides.
					AnimationCurve curveX = AnimationCurve.Linear(0.0f, -15.0f, action.duration, -3.8f);
					AnimationCurve curveY = AnimationCurve.Linear(0.0f, 1.0f, action.duration, 1.0f);
					
					// Each step becomes a separate clip. A clip only animates the properties it
					// has curves for, so a window's color, scale and icons are untouched by its
					// slide clips and the reverse.
					AnimationClip clip = new AnimationClip();
					clip.SetCurve(path, typeof(Transform), "localPosition.x", curveX);
					clip.SetCurve(path, typeof(Transform), "localPosition.y", curveY);
					
					// This name must match the one playNext builds from currentSequence. Both
					// count from zero over the same order, so clip k here is the k-th clip played.
					animation.AddClip(clip, "action" + (i ++));
				}
				
				else if (action.action == "showCenterLeft") {
					// Mirror of showCenterRight: x goes from 15 to 3.8, so at 0.5 s of a 1.0 s
					// slide x is 9.4. y is held at 1.0.
					AnimationCurve curveX = AnimationCurve.Linear(0.0f, 15.0f, action.duration, 3.8f);
					AnimationCurve curveY = AnimationCurve.Linear(0.0f, 1.0f, action.duration, 1.0f);
					
					AnimationClip clip = new AnimationClip();
					clip.SetCurve(path, typeof(Transform), "localPosition.x", curveX);
					clip.SetCurve(path, typeof(Transform), "localPosition.y", curveY);
					
					animation.AddClip(clip, "action" + (i ++));
				}
				
				// Starts a second if chain. The center names fail all its tests, so they add
				// nothing here.
				if (action.action == "showTopRight") {
					// Same x slide as showCenterRight, from -15 to -3.8. Only the row differs,
					// with y held at 2.7.
					AnimationCurve curveX = AnimationCurve.Linear(0.0f, -15.0f, action.duration, -3.8f);
					AnimationCurve curveY = AnimationCurve.Linear(0.0f, 2.7f, action.duration, 2.7f);
					
					AnimationClip clip = new AnimationClip();
					clip.SetCurve(path, typeof(Transform), "localPosition.x", curveX);
					clip.SetCurve(path, typeof(Transform), "localPosition.y", curveY);
					
					animation.AddClip(clip, "action" + (i ++));
				}
				
				else if (action.action == "showTopLeft") {
					// Mirror of showTopRight: x from 15 to 3.8, with y held at 2.7.
					AnimationCurve curveX = AnimationCurve.Linear(0.0f, 15.0f, action.duration, 3.8f);
					AnimationCurve curveY = AnimationCurve.Linear(0.0f, 2.7f, action.duration, 2.7f);
					
					AnimationClip clip = new AnimationClip();
					clip.SetCurve(path, typeof(Transform), "localPosition.x", curveX);
					clip.SetCurve(path, typeof(Transform), "localPosition.y", curveY);
					
					animation.AddClip(clip, "action" + (i ++));
				}
				
				// Starts the third chain, which runs through the showText branch. This branch
				// slides x from -15 to -3.8 with y held at -1.2.
				if (action.action == "showBottomRight") {
					AnimationCurve curveX = AnimationCurve.Linear(0.0f, -15.0f, action.duration, -3.8f);
					AnimationCurve curveY = AnimationCurve.Linear(0.0f, -1.2f, action.duration, -1.2f);
					
					AnimationClip clip = new AnimationClip();
					clip.SetCurve(path, typeof(Transform), "localPosition.x", curveX);
					clip.SetCurve(path, typeof(Transform), "localPosition.y", curveY);
					
					animation.AddClip(clip, "action" + (i ++));
				}
				
				else if (action.action == "showBottomLeft") {
					// Mirror of showBottomRight: x from 15 to 3.8, with y held at -1.2.
					AnimationCurve curveX = AnimationCurve.Linear(0.0f, 15.0f, action.duration, 3.8f);
					AnimationCurve curveY = AnimationCurve.Linear(0.0f, -1.2f, action.duration, -1.2f);
					
					AnimationClip clip = new AnimationClip();
					clip.SetCurve(path, typeof(Transform), "localPosition.x", curveX);
					clip.SetCurve(path, typeof(Transform), "localPosition.y", curveY);
					
					animation.AddClip(clip, "action" + (i ++));
				}
				
				else if (action.action == "showCenter") {
					// Unlike the other slides, x stays at 0 and the window moves along y instead,
					// from 15 down to 0.8. Halfway through the duration y is 7.9.
					AnimationCurve curveX = AnimationCurve.Linear(0.0f, 0.0f, action.duration, 0.0f);
					AnimationCurve curveY = AnimationCurve.Linear(0.0f, 15.0f, action.duration, 0.8f);
					
					AnimationClip clip = new AnimationClip();
					clip.SetCurve(path, typeof(Transform), "localPosition.x", curveX);
					clip.SetCurve(path, typeof(Transform), "localPosition.y", curveY);
					
					animation.AddClip(clip, "action" + (i ++));
				}
				
				else if (action.action == "active") {
					// Over the duration the material color goes from (0.5, 0.5, 0.5) to (1, 1, 0)
					// while the scale grows from 1 to 1.2. At 0.15 s of a 0.3 s step, r and g are
					// 0.75, b is 0.25 and the scale is 1.1.
					AnimationCurve curveR = AnimationCurve.Linear(0.0f, 0.5f, action.duration, 1.0f);
					AnimationCurve curveG = AnimationCurve.Linear(0.0f, 0.5f, action.duration, 1.0f);
					AnimationCurve curveB = AnimationCurve.Linear(0.0f, 0.5f, action.duration, 0.0f);
					
					// One curve is shared by x, y and z, so the window scales uniformly.
					AnimationCurve curveScale = AnimationCurve.Linear(0.0f, 1.0f, action.duration, 1.2f);
					
					AnimationClip clip = new AnimationClip();
					// These curves target the _Color shader property of the material on the window
					// at path. They only take effect if that material's shader exposes _Color.
					clip.SetCurve(path, typeof(Material), "_Color.r", curveR);
					clip.SetCurve(path, typeof(Material), "_Color.g", curveG);
					clip.SetCurve(path, typeof(Material), "_Color.b", curveB);
					clip.SetCurve(path, typeof(Transform), "localScale.x", curveScale);
					clip.SetCurve(path, typeof(Transform), "localScale.y", curveScale);
					clip.SetCurve(path, typeof(Transform), "localScale.z", curveScale);
					
					animation.AddClip(clip, "action" + (i ++));
				}
				
				else if (action.action == "deactive") {
					// Exact reverse of active: color from (1, 1, 0) back to (0.5, 0.5, 0.5) and
					// scale from 1.2 back to 1. A window bracketed by active and deactive
					// therefore ends where it started.
					AnimationCurve curveR = AnimationCurve.Linear(0.0f, 1.0f, action.duration, 0.5f);
					AnimationCurve curveG = AnimationCurve.Linear(0.0f, 1.0f, action.duration, 0.5f);
					AnimationCurve curveB = AnimationCurve.Linear(0.0f, 0.0f, action.duration, 0.5f);
					
					AnimationCurve curveScale = AnimationCurve.Linear(0.0f, 1.2f, action.duration, 1.0f);
					
					AnimationClip clip = new AnimationClip();
					clip.SetCurve(path, typeof(Material), "_Color.r", curveR);
					clip.SetCurve(path, typeof(Material), "_Color.g", curveG);
					clip.SetCurve(path, typeof(Material), "_Color.b", curveB);
					clip.SetCurve(path, typeof(Transform), "localScale.x", curveScale);
					clip.SetCurve(path, typeof(Transform), "localScale.y", curveScale);
					clip.SetCurve(path, typeof(Transform), "localScale.z", curveScale);
					
					animation.AddClip(clip, "action" + (i ++));
				}
				
				else if (action.action.StartsWith("showIcon")) {
					// For "showIcon_admiration" the part after the underscore is "admiration",
					// which gives the child icon_base/icon_admiration. A name with no underscore
					// would throw IndexOutOfRangeException at this index.
					string iconName = action.action.Split('_')[1];
					
					Keyframe[] keyframes = new Keyframe[2];
					// Infinite tangents make the curve step rather than blend between keys. The
					// two keys share one value, so the property is held constant. The second key
					// also sets the clip length to action.duration.
					keyframes[0] = new Keyframe(0.0f, 1.0f); keyframes[0].outTangent = Mathf.Infinity;
					keyframes[1] = new Keyframe(action.duration, 1.0f); keyframes[1].inTangent = Mathf.Infinity;
					AnimationCurve curveEnabled = new AnimationCurve(keyframes);
					
					AnimationClip clip = new AnimationClip();
					// m_Enabled is MeshRenderer's serialized enabled flag, and 1 turns the
					// renderer on. The shared icon_base and the named icon are both enabled, so an
					// icon always appears together with its base.
					clip.SetCurve(path + "/icon_base", typeof(MeshRenderer), "m_Enabled", curveEnabled);
					clip.SetCurve(path + "/icon_base/icon_" + iconName, typeof(MeshRenderer), "m_Enabled", curveEnabled);
					
					animation.AddClip(clip, "action" + (i ++));
				}
				
				else if (action.action.StartsWith("hideIcon")) {
					// Same parsing as showIcon. The curve holds 0 and disables both icon_base and
					// the named icon, so hiding any icon also hides the base shared by all icons
					// of that window.
					string iconName = action.action.Split('_')[1];
					
					Keyframe[] keyframes = new Keyframe[2];
					// Same stepped two-key shape as showIcon, held at 0 for action.duration.
					keyframes[0] = new Keyframe(0.0f, 0.0f); keyframes[0].outTangent = Mathf.Infinity;
					keyframes[1] = new Keyframe(action.duration, 0.0f); keyframes[1].inTangent = Mathf.Infinity;
					AnimationCurve curveEnabled = new AnimationCurve(keyframes);
					
					AnimationClip clip = new AnimationClip();
					clip.SetCurve(path + "/icon_base", typeof(MeshRenderer), "m_Enabled", curveEnabled);
					clip.SetCurve(path + "/icon_base/icon_" + iconName, typeof(MeshRenderer), "m_Enabled", curveEnabled);
					
					animation.AddClip(clip, "action" + (i ++));
				}
				
				else if (action.action.StartsWith("showHead")) {
					// The suffix is parsed as an integer, so "showHead_2" gives 2. A non-numeric
					// suffix throws FormatException here during Start, and no clip is played.
					int headState = int.Parse(action.action.Split('_')[1]);
					// State 0, and any number other than 1 or 2, maps to offset 0. State 1 gives
					// 0.3333 and state 2 gives 0.6666, shifting the texture by about a third of
					// its width per state.
					float headOffset = 0.0f;
					if (headState == 1) {
						headOffset = 0.3333f;
					} else if (headState == 2) {
						headOffset = 0.6666f;
					}
					
					Keyframe[] keyframes = new Keyframe[2];
					// Held flat for action.duration with stepped tangents, so the offset jumps
					// instead of sliding across texture regions.
					keyframes[0] = new Keyframe(0.0f, headOffset); keyframes[0].outTangent = Mathf.Infinity;
					keyframes[1] = new Keyframe(action.duration, headOffset); keyframes[1].inTangent = Mathf.Infinity;
					AnimationCurve curveOffset = new AnimationCurve(keyframes);
					
					AnimationClip clip = new AnimationClip();
					// Targets the x offset of _MainTex on the material of the window's cow child.
					// A head change therefore only moves which part of that texture shows.
					clip.SetCurve(path + "/cow", typeof(Material), "_MainTex.offset.x", curveOffset);
					
					animation.AddClip(clip, "action" + (i ++));
				}
				
				else if (action.action.StartsWith("showText")) {
					// Parsed as a float because curve values are floats, so "showText_12" gives
					// 12.0. This value feeds both the numDialog curve and the count > 0 test
					// below.
					float count = float.Parse(action.action.Split('_')[1]);
					
					// Unlike the other stepped branches, the keys sit at 0 and 0.01 rather than at
					// action.duration. A text clip therefore lasts 0.01 s whatever duration the
					// table gives. The visible wait after a line comes from the pause set below.
					Keyframe[] keyframes = new Keyframe[2];
					keyframes[0] = new Keyframe(0.0f, count); keyframes[0].outTangent = Mathf.Infinity;
					keyframes[1] = new Keyframe(0.01f, count); keyframes[1].inTangent = Mathf.Infinity;
					AnimationCurve curveCount = new AnimationCurve(keyframes);
					
					AnimationClip clip = new AnimationClip();
					// The path "Text" is not prefixed with the window path, so every window writes
					// into the same Text child's TextDialogs.numDialog.
					clip.SetCurve("Text", typeof(TextDialogs), "numDialog", curveCount);
					
					// For a non-zero count, the clip fires pauseNext and enables the next marker,
					// so the dialog halts after this 0.01 s clip until a press. For 0, the marker
					// is disabled and no pause is set, so the following clip starts as soon as
					// Update sees nothing playing.
					if (count > 0) {
						AnimationEvent keyEvent = new AnimationEvent();
						// Fired at time 0, so pause is already true when this short clip finishes
						// and Update next checks it.
						keyEvent.time = 0.0f;
						// Animation events call methods by name on the scripts of this GameObject.
						// Renaming pauseNext therefore breaks the pause with no compile error.
						keyEvent.functionName = "pauseNext";
						clip.AddEvent(keyEvent);
						
						keyframes = new Keyframe[2];
						keyframes[0] = new Keyframe(0.0f, 1.0f); keyframes[0].outTangent = Mathf.Infinity;
						keyframes[1] = new Keyframe(0.01f, 1.0f); keyframes[1].inTangent = Mathf.Infinity;
						AnimationCurve curveEnabled = new AnimationCurve(keyframes);
						// Enables the renderer of the next child for as long as the line waits. A
						// later showText_0 clip turns it off again.
						clip.SetCurve("next", typeof(MeshRenderer), "m_Enabled", curveEnabled);
					} else {
						// The zero branch writes 0 to the same next renderer, so a showText_0 step
						// both clears numDialog and hides the marker.
						keyframes = new Keyframe[2];
						keyframes[0] = new Keyframe(0.0f, 0.0f); keyframes[0].outTangent = Mathf.Infinity;
						keyframes[1] = new Keyframe(0.01f, 0.0f); keyframes[1].inTangent = Mathf.Infinity;
						AnimationCurve curveEnabled = new AnimationCurve(keyframes);
						clip.SetCurve("next", typeof(MeshRenderer), "m_Enabled", curveEnabled);
					}
					
					// Both branches register exactly one clip, which keeps i aligned with the
					// table order.
					animation.AddClip(clip, "action" + (i ++));
				}
			}
		}
		
		// The end clip has no curves. Its only content is the endDialog event at time 0. It is
		// registered after the loop, so it is always the last clip the stage plays.
		AnimationClip endClip = new AnimationClip();
		AnimationEvent endEvent = new AnimationEvent();
		endEvent.time = 0.0f;
		// Called by name like pauseNext, so the method must keep this exact name.
		endEvent.functionName = "endDialog";
		endClip.AddEvent(endEvent);
		
		// If the stage produced 40 step clips, i is 40 here, so this clip is action40 and i
		// becomes 41.
		animation.AddClip(endClip, "action" + (i ++));
		
		// Counts the end clip as well, so playNext is still allowed to queue it.
		totalSequence = i;
		
		// Starts action0 immediately instead of waiting for the first Update.
		playNext();
		
		// Only the press flag is kept. position and deltaTime are read into locals and then
		// discarded.
		Vector3 position = Vector3.zero; float deltaTime;
		// Seeds oldPush with the current press state. A finger already down as the dialog opens
		// then has to be released and pressed again before it advances a paused line.
		StaticData.getScreenInput(out oldPush, out position, out deltaTime);
	}
	
	/// <summary>
	/// Polled every frame. The dialog advances only once the Animation component has stopped, so
	/// clips never overlap and each clip, even a 0.01 s one, lasts at least a frame.
	/// </summary>
	private void Update () {
		// Once endDialog sets end, this test is false for good and Update does nothing more.
		if (!animation.isPlaying && !end) {
			// Not paused means the clip that just finished was a slide, color, icon, head or
			// showText_0 step, so the next one starts right away.
			if (!pause) {
				playNext();
			} else {
				bool push = false;
				Vector3 position = Vector3.zero;
				float deltaTime;
				// Input is read only while waiting here. A press made and released while a clip
				// plays is never seen.
				StaticData.getScreenInput(out push, out position, out deltaTime);
				// Edge detection: a change from released to pressed advances one step, and a
				// change back only records the release. Holding a press advances exactly once.
				if (oldPush != push) {
					if (push) {
						playNext();
					}
					// Stored on either transition, so the next press needs a release first.
					oldPush = push;
				}
			}
		}
	}
	
	/// <summary>
	/// Clears pause before queuing, so a new clip never inherits the previous wait; a text clip
	/// sets it again through its event. Once currentSequence reaches totalSequence nothing is
	/// queued, though pause is still cleared.
	/// </summary>
	private void playNext () {
		pause = false;
		// Called only at Start or from Update when nothing is playing, so the queued clip starts
		// at once. The post-increment plays clip currentSequence and then moves the index on.
		if (totalSequence > currentSequence)
			animation.PlayQueued("action" + (currentSequence ++));
	}
	
	/// <summary>
	/// Invoked only by the event added to non-zero showText clips. The event carries no argument,
	/// so the method takes none.
	/// </summary>
	private void pauseNext () {
		pause = true;
	}
	
	/// <summary>
	/// Invoked by the end clip's event at time 0, after every step clip of the stage has played.
	/// </summary>
	private void endDialog () {
		// Setting end stops Update from calling playNext again. currentSequence already equals
		// totalSequence at this point.
		end = true;
		
		// Compares the selected conversation with ApplicationPrefs.UnblockedCow. When playCow is
		// lower, the scene at build index 6 is loaded again over the game for the next story;
		// otherwise the game running underneath is resumed.
		if (playCow < ApplicationPrefs.UnblockedCow)
			Application.LoadLevelAdditive(6);
		else {
			// These two calls run only in the resume branch. After an additive load, this method
			// leaves the GUI flag and the paused state in StatsScript unchanged.
			GUIManager.GUIEnable = true;
			StatsScript.resumePause();
		}
	}
}
