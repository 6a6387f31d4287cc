/*
 * These tests check that an expression block follows a kinematic driver's motion with each axis
 * scaled by its modifier, that its emission dims when it is held back, and how it behaves when
 * deactivated. They also check that a domino passes the active state on contact and that a
 * switcher flips a block's modifier while a dot is inside it. Block builds each block inactive, so
 * its fields are set before it wakes. The driver is made on the first Block call and is shared by
 * every block after it in the same test.
 */
using UnityEngine;
using Xunit;

public class ExpressionTests : Scene {
	Transform driver;

	// A block driven by a unit-wide driver of mass 2.
	ExpressionPhysics Block (Vector3 position, Vector3 modifier) {
		// The field is empty on a test's first call, so the domino test's second Block call reuses
		// the same driver.
		if(!driver) {
			GameObject go = Make("driver", new Vector3(0, 10, 0));
			go.AddComponent<MeshRenderer>();
			go.AddComponent<Rigidbody>().mass = 2;
			// Being kinematic, the driver moves only when the test sets its position.
			go.rigidbody.isKinematic = true;
			driver = go.transform;
		}
		GameObject block = Box("block", position);
		// The block stays inactive until the caller activates it, so driver and modifier are in
		// place before the component's Awake.
		block.SetActive(false);
		block.AddComponent<MeshRenderer>();
		// With gravity off, the block's velocity comes only from the expression component and from
		// the test.
		block.AddComponent<Rigidbody>().useGravity = false;
		ExpressionPhysics expression = block.AddComponent<ExpressionPhysics>();
		expression.driver = driver;
		expression.modifier = modifier;
		return expression;
	}

	static Color Glow (Component block) { return block.renderer.material.GetColor("_Emission"); }

	[Fact]
	public void ExpressionBlockFollowsItsDriverAndDarkensWhenHeldBack () {
		ExpressionPhysics block = Block(Vector3.zero, new Vector3(1, 0, -1));
		block.gameObject.SetActive(true);
		Assert.Equal(2000, block.rigidbody.mass);
		Engine.Frame();
		// A 0.1 step in x and z, with modifier (1, 0, -1), is expected to give velocity (5, 0,
		// -5). The y modifier of 0 leaves y at 0.
		driver.position += new Vector3(0.1f, 0, 0.1f);
		Engine.Frame();
		Assert.Equal(new[] { 5f, 0, -5f }, new[] { block.rigidbody.velocity.x, block.rigidbody.velocity.y, block.rigidbody.velocity.z });
		Assert.Equal(1, Glow(block).b, 4);
		// Zeroing the velocity every frame while the driver keeps moving holds the block back.
		// Four such frames take blue below 0.9.
		for(int i = 0; i < 4; i++) {
			block.rigidbody.velocity = Vector3.zero;	// held back, as by a wall
			driver.position += new Vector3(0.1f, 0, 0.1f);
			Engine.Frame();
		}
		Assert.True(Glow(block).b < 0.9f);

		block.Deactivate();
		Assert.True(block.rigidbody.isKinematic);
		Assert.Equal(0.2f, Glow(block).r, 4);
		// The driver jumps 1 in x while the block is inactive. After Activate, the x velocity is
		// still expected to be 0, so the jump does not become motion.
		driver.position += new Vector3(1, 0, 0);
		Engine.Frame();
		block.Activate();
		Assert.False(block.rigidbody.isKinematic);
		Engine.Frame();
		Assert.Equal(0, block.rigidbody.velocity.x, 4);
	}

	[Fact]
	public void ExpressionDominoPassesTheActiveStateToTheOneItHits () {
		// The second block sits at x 0.9, so its unit box collider overlaps the first one's.
		ExpressionPhysics first = Block(Vector3.zero, Vector3.one), second = Block(new Vector3(0.9f, 0, 0), Vector3.one);
		first.gameObject.AddComponent<ExpressionDomino>().firstDomino = true;
		second.gameObject.AddComponent<ExpressionDomino>();
		first.gameObject.SetActive(true);
		second.gameObject.SetActive(true);
		Frames(3);
		Assert.True(first.rigidbody.isKinematic);
		Assert.False(second.rigidbody.isKinematic);
		Assert.False(first.GetComponent<ExpressionDomino>().firstDomino);
		Assert.True(second.GetComponent<ExpressionDomino>().firstDomino);
	}

	[Fact]
	public void ExpressionSwitcherNegatesTheBlockWhileTheDotIsIn () {
		ExpressionPhysics block = Block(Vector3.zero, new Vector3(1, 0, -1));
		block.gameObject.SetActive(true);
		GameObject dot = Box("dot", new Vector3(5, 0, 0));
		dot.AddComponent<Rigidbody>().isKinematic = true;
		ExpressionSwitcher switcher = Box("switch", new Vector3(5, 0, 5), true).AddComponent<ExpressionSwitcher>();
		switcher.dot = dot;
		switcher.block = block;
		// One frame with the dot still outside, at (5, 0, 0), means that moving it onto the switch
		// at (5, 0, 5) is seen as an entry.
		Engine.Frame();
		dot.transform.position = new Vector3(5, 0, 5);
		Frames(2);
		Assert.Equal(new[] { -1f, 1 }, new[] { block.modifier.x, block.modifier.z });
		Assert.Equal(Color.yellow.g, Glow(block).g, 4);
		dot.transform.position = new Vector3(5, 0, 0);
		Frames(2);
		Assert.Equal(new[] { 1f, -1 }, new[] { block.modifier.x, block.modifier.z });
		Assert.Equal(0.5f, Glow(block).g, 4);
	}
}
