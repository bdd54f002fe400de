/*
 * Builds single components on hand-made objects, runs EngineHost frames, and checks each visible
 * effect: fire put out by particles, sprite swapping, floating numbers restarting, timed decal
 * removal and per-render cubemap updates. xUnit creates a new instance for each test, so the
 * constructor resets EngineHost before every test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Components that scenes place: each built on its own objects, as a scene would.</summary>
public class ComponentTests
{
    /// <summary>
    /// Counts OnEnable calls, so a test can see whether a component re-enabled its object.
    /// </summary>
    class EnableCounter : MonoBehaviour
    {
        public int Count;
        void OnEnable() { Count++; }
    }

    public ComponentTests()
    {
        EngineHost.Reset();
    }

    [Fact]
    public void ParticlesPutOutTheFireTheyHit()
    {
        var fire = new GameObject("Fire");
        fire.transform.position = new Vector3(0, 0, 10);
        fire.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        var flames = new GameObject("Flames");
        flames.transform.SetParent(fire.transform);
        var flameParticles = flames.AddComponent<ParticleSystem>();
        fire.AddComponent<ExtinguishableFire>();
        var hose = new GameObject("Hose");
        var water = hose.AddComponent<ParticleSystem>();
        hose.AddComponent<ParticleCollision>();
        EngineHost.Frame();

        // No frame runs between Emit and the check, so the flames must be stopped during Emit
        // itself.
        water.Emit(3);
        Assert.False(flameParticles.isPlaying);
    }

    [Fact]
    public void ButtonGameSwapsImageAndPressedSprites()
    {
        var go = new GameObject("Sound", typeof(RectTransform), typeof(Image), typeof(Button));
        // The sprites are assigned while the object is inactive, so they are in place before it is
        // enabled, as fields set in a scene would be.
        go.SetActive(false);
        var button = go.AddComponent<ButtonGame>();
        button.StateInitial = new Sprite { name = "on" };
        button.StateInitial_Pressed = new Sprite { name = "on pressed" };
        button.StateSwapped = new Sprite { name = "off" };
        button.StateSwapped_Pressed = new Sprite { name = "off pressed" };
        go.SetActive(true);

        button.SetState(true);
        Assert.Equal("off", go.GetComponent<Image>().sprite.name);
        Assert.Equal("off pressed", go.GetComponent<Button>().spriteState.pressedSprite.name);
        button.SetState(false);
        Assert.Equal("on", go.GetComponent<Image>().sprite.name);
        Assert.Equal("on pressed", go.GetComponent<Button>().spriteState.pressedSprite.name);
    }

    [Fact]
    public void FloatingHPRestartsOnEachNumber()
    {
        var go = new GameObject("HP", typeof(RectTransform), typeof(Animation), typeof(Text), typeof(EnableCounter));
        var hp = go.AddComponent<FloatingHP>();
        Assert.False(go.activeSelf);
        var enables = go.GetComponent<EnableCounter>().Count;

        hp.Activate(25);
        Assert.True(go.activeSelf);
        Assert.Equal("25", go.GetComponent<Text>().text);
        hp.Activate(40);
        Assert.Equal("40", go.GetComponent<Text>().text);
        // Two Activate calls must give two more enables, so the second call has to switch the
        // object off and on again rather than only change the text.
        Assert.Equal(enables + 2, go.GetComponent<EnableCounter>().Count);
    }

    [Fact]
    public void DecalIsRemovedAfterItsLifeTime()
    {
        var go = new GameObject("Decal");
        go.SetActive(false);
        go.AddComponent<DecalDestroyer>().lifeTime = 2f;
        go.SetActive(true);
        // 1.9 seconds falls short of the 2-second life time and 2.1 in total passes it; a
        // destroyed object converts to false.
        EngineHost.Run(1.9f);
        Assert.True(go);
        EngineHost.Run(0.2f);
        Assert.False(go);
    }

    [Fact]
    public void CubemapIsRenderedAfterEachRenderOfItsCamera()
    {
        var go = new GameObject("Probe");
        go.SetActive(false);
        go.AddComponent<Camera>();
        var cubemap = new Cubemap();
        go.AddComponent<RenderCubeMap>().CubeMap = cubemap;
        go.SetActive(true);
        EngineHost.Run(0.5f);
        // 30 renders in 0.5 seconds means one cubemap render for each camera render at 60 frames a
        // second.
        Assert.Equal(30, cubemap.RenderCount);
    }
}
