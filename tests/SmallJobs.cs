/*
 * Checks, by stepping the engine clock, that a blink component hides its object about half a
 * second after being shown, and that a second timer set on one transform reuses the component,
 * replaces the callback and fires once.
 */
using Alrelix;
using UnityEngine;
using Xunit;

public class SmallJobs : Base
{
	[Fact]
	public void BlinkHidesAfterHalfASecondAndAnEarlyHideCancelsThePendingOne()
	{
		GameObject g = Add<BlinkScript>("blink").gameObject;
		Engine.Run(0.45f);
		Assert.True(g.activeSelf);
		Engine.Run(0.1f);
		Assert.False(g.activeSelf);

		g.SetActive(true);
		Engine.Run(0.3f);
		g.SetActive(false);
		// Re-showing restarts the countdown, so at 0.4s it is still visible and by 0.55s hidden.
		g.SetActive(true);
		Engine.Run(0.4f);
		Assert.True(g.activeSelf);
		Engine.Run(0.15f);
		Assert.False(g.activeSelf);
	}

	[Fact]
	public void TimerCallsBackOnceAndASecondSetOverwritesTimeAndCallback()
	{
		GameObject g = new GameObject("timer");
		int first = 0, second = 0;
		Cooltimer t = Cooltimer.Set(g.transform, 0.5f, () => first++);
		Assert.Same(t, Cooltimer.Set(g.transform, 0.3f, () => second++));
		Engine.Run(0.25f);
		Assert.Equal(0, second);
		// 0.25 + 0.1 = 0.35s passes the 0.3s deadline.
		Engine.Run(0.1f);
		Assert.Equal(1, second);
		Assert.Null(g.GetComponent<Cooltimer>());
		Engine.Run(1);
		Assert.Equal(0, first);
		Assert.Equal(1, second);
	}
}
