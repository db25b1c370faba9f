/*
 * Checks GUIWrapper placement, the click rule and DragGroup scrolling on the 1024×768 screen.
 * Element builds a touchable element with a centre texture anchor under a shared root. GUIManager
 * is added after all elements exist, and a short wait lets it place them before the rects are
 * read.
 */
using UnityEngine;
using Xunit;

public class GuiRuleTests
{
	static GUIWrapper Element(Transform root, string name, int width, int height, ANCHOR anchor, float x, float y)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = root;
		go.AddComponent<GUITexture>().texture = new Texture2D(width, height);
		GUIWrapper g = go.AddComponent<GUIWrapper>();
		g.screenAnchor = anchor;
		g.textureAnchor = ANCHOR.CENTER;
		g.position = new Vector3(x, y, 0f);
		g.touchable = true;
		return g;
	}

	[Fact]
	public void ElementsSitAtTheirAnchorPlusTheirPosition()
	{
		TestEnv.Fresh();
		Transform root = new GameObject("GUI").transform;
		GUIWrapper corner = Element(root, "Corner", 200, 100, ANCHOR.TOPRIGHT, -60f, -60f);
		GUIWrapper inner = Element(root, "Inner", 40, 20, ANCHOR.CENTER, 10f, 0f);
		inner.parent = corner;
		GUIWrapper tall = Element(root, "Tall", 100, 100, ANCHOR.BOTTOMLEFT, 100f, 100f);
		tall.textureScale = new Vector2(0.5f, 2f);
		root.gameObject.AddComponent<GUIManager>();
		TestEnv.Do("wait 0.1");

		// Corner: the top-right anchor (1024, 768) plus (-60, -60) puts its centre at (964, 708),
		// and taking away half of 200×100 gives 864, 658. Inner: the corner's centre plus (10, 0)
		// minus half of 40×20 gives 954, 698. Tall: (100, 100) with scale 0.5×2 gives a 50×200
		// rect at 75, 0.
		Assert.Equal("x:864 y:658 w:200 h:100", corner.ScreenRect.ToString());
		Assert.Equal("x:954 y:698 w:40 h:20", inner.ScreenRect.ToString());
		Assert.Equal("x:75 y:0 w:50 h:200", tall.ScreenRect.ToString());
	}

	[Fact]
	public void AClickNeedsPressAndReleaseOnTheSameElementWithoutADrag()
	{
		TestEnv.Open(0);
		// Two drags that start and end in different places open nothing. A tap on Play opens scene
		// 1.
		TestEnv.Do("drag 512 324 900 600 0.5", "drag 700 600 512 324 0.5", "wait 0.1");
		Assert.Equal(new[] { 0 }, Engine.OpenScenes);
		TestEnv.Do("tap Play", "wait 0.1");
		Assert.Equal(new[] { 1 }, Engine.OpenScenes);
	}

	[Fact]
	public void ADragGroupScrollsItsElementsWithinItsLength()
	{
		TestEnv.Fresh();
		Transform root = new GameObject("GUI").transform;
		GUIWrapper list = Element(root, "List", 300, 100, ANCHOR.CENTER, 0f, 0f);
		DragGroup group = list.gameObject.AddComponent<DragGroup>();
		group.groupID = 1;
		GUIWrapper[] items = new GUIWrapper[3];
		for (int i = 0; i < 3; i++)
		{
			items[i] = Element(root, "Item" + i, 100, 40, ANCHOR.CENTER, 0f, 50f * i);
			items[i].groupID = 1;
			items[i].touchable = false;
		}
		root.gameObject.AddComponent<GUIManager>();
		TestEnv.Do("wait 0.1");

		// Items start at y 0, 50 and 100. Dragging 300 px up moves them by 100 and dragging 484 px
		// down brings them back to 0, so the scroll stays inside 0 to 100 here.
		TestEnv.Do("drag 512 384 512 684 0.5", "wait 1");
		Assert.Equal(100f, items[0].position.y, 1);
		Assert.Equal(200f, items[2].position.y, 1);
		TestEnv.Do("drag 512 384 512 -100 0.5", "wait 1");
		Assert.Equal(0f, items[0].position.y, 1);
		Assert.Equal(100f, items[2].position.y, 1);
	}
}
