using UnityEngine;
using Xunit;

/// <summary>
/// Job 25: the small scene components, one test per group, each where a fault would show.
/// </summary>
public class ComponentTests
{
	/// <summary>Counts the clip events it hears.</summary>
	public class EventCounter : MonoBehaviour
	{
		public int count;
		void Flashed() { count++; }
	}

	[Fact]
	public void EZAnimScalesOnlyAfterItsDelayThenLandsOnTheEndAndCallsBack()
	{
		EngineHost.Reset();
		GameObject go = null;
		EngineHost.Build(() => go = new GameObject("Badge"));
		EngineHost.Step(EngineHost.FixedStep);
		bool done = false;
		EZAnim.Run(go.AddComponent<EventCounter>(), go.transform, EZAnim.ANIM_TYPE.SCL, Vector3.one, new Vector3(3, 3, 3),
			EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 1f, 0.5f, () => done = true);
		EngineHost.Run(0.45f);
		Assert.Equal(1f, go.transform.localScale.x);
		EngineHost.Run(0.5f);
		Assert.InRange(go.transform.localScale.x, 1.8f, 2.2f);
		Assert.False(done);
		EngineHost.Run(0.6f);
		Assert.Equal(new Vector3(3, 3, 3), go.transform.localScale);
		Assert.True(done);
	}

	[Fact]
	public void RandomlyAnimateFlashesOnceEvery3To11SecondsAfterStartPlaying()
	{
		EngineHost.Reset();
		Random.seed = 25;
		GameObject lightning = null;
		EngineHost.Build(() =>
		{
			lightning = new GameObject("Lightning");
			Animation flash = lightning.AddComponent<Animation>();
			AnimationClip clip = new AnimationClip("LightningFlash", 0.3f);
			clip.AddEvent(new AnimationEvent { functionName = "Flashed", time = 0.1f });
			flash.AddClip(clip, clip.name);
			flash.clip = clip;
			flash.playAutomatically = false;
			lightning.AddComponent<RandomlyAnimate>();
			lightning.AddComponent<EventCounter>();
		});
		EventCounter flashes = lightning.GetComponent<EventCounter>();
		lightning.SendMessage("StartPlaying");
		EngineHost.Run(2.9f);
		Assert.Equal(0, flashes.count);
		EngineHost.Run(60f);
		Assert.InRange(flashes.count, 60 / 11, 63 / 3);
	}
}
