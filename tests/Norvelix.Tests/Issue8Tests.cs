/*
 * Tests for the audio, particle, camera and texture systems, run on an engine built by
 * Scenes.BuildEngine. That engine has four scene names registered with empty setups. Each test
 * calls Fresh, builds the engine through Engine() and takes the system it needs from GetSystem.
 * Scene loads by build index go through Load, which runs one frame so each system can react. Music
 * and Sounds read the live audio sources, so assertions see what is actually playing.
 */
using System.Collections.Generic;
using System.Linq;
using Norvelix;
using NorvelixHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class Issue8Tests
{
    static GameEngine Engine()
    {
        foreach (string scene in new[] { "MainMenu", "Gameplay", "Ending", "Loading" })
            EngineLoop.RegisterScene(scene, () => { });
        return Scenes.BuildEngine();
    }

    static void Load(int index)
    {
        SceneManager.LoadScene(index);
        // One frame lets the scene-loaded handling run before the caller asserts.
        EngineLoop.RunFrame();
    }

    static string Music(AudioManager audio)
    {
        AudioSource s = audio.m_bgmSource.GetComponent<AudioSource>();
        // Returns null while the music object is inactive or silent, so a gap between tracks reads
        // as null rather than as the old clip.
        return s.gameObject.activeInHierarchy && s.isPlaying ? s.clip.name : null;
    }

    static string[] Sounds(AudioManager audio)
    {
        // Only active, playing sources count. Names are sorted so the comparison ignores which
        // source got which sound, and duplicates are kept so counts can be checked.
        return audio.m_sfxSources.Where(s => s.gameObject.activeSelf && s.IsPlaying()).Select(s => s.GetAudioName()).OrderBy(n => n).ToArray();
    }

    [Fact]
    public void MusicFollowsSceneBuildIndexAndVolume()
    {
        TestGame.Fresh();
        GameEngine engine = Engine();
        AudioManager audio = engine.GetSystem<AudioManager>();
        Load(0);
        EngineLoop.RunSeconds(1.5f);
        Assert.Equal("menu", Music(audio));
        audio.SetBgmVolume(0.4f);
        Assert.Equal(0.4f, audio.m_bgmSource.GetComponent<AudioSource>().volume);
        // The new volume reaches both the live source and the persisted settings.
        Assert.Equal(0.4f, engine.GetSystem<GamePersisters>().GetData<SettingsData>().BgmVolume);
        Load(1);
        // Going from Gameplay to index 3 keeps "gameplay" music playing.
        Load(3);
        Assert.Equal("gameplay", Music(audio));
        Load(2);
        var tracks = new List<string>();
        // The loop increment runs one frame after each check, giving 300 frames. A name is added
        // only when it differs from the last one recorded, and silent frames are skipped. The
        // ending therefore reads as finale_1st, somber, finale_2nd, somber.
        for (int i = 0; i < 300; i++, EngineLoop.RunFrame())
            if (Music(audio) != null && (tracks.Count == 0 || tracks[^1] != Music(audio))) tracks.Add(Music(audio));
        Assert.Equal(new[] { "finale_1st", "somber", "finale_2nd", "somber" }, tracks);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SoundEffectsPlayOnFreeSourcesAndStop()
    {
        TestGame.Fresh();
        GameEngine engine = Engine();
        AudioManager audio = engine.GetSystem<AudioManager>();
        SfxManager sfx = audio.GetSfxManager();
        sfx.PlaySound("page_turn");
        // An unknown name plays nothing.
        sfx.PlaySound("unknown");
        // Four requests for the same sound: the assertion expects only three of them to play next
        // to page_turn.
        for (int i = 0; i < 4; i++) sfx.PlaySound("item_inventory");
        Assert.Equal(new[] { "item_inventory", "item_inventory", "item_inventory", "page_turn" }, Sounds(audio));
        // Stopping by name ends every source playing that name and leaves the others running.
        sfx.StopAudioByName("item_inventory");
        Assert.Equal(new[] { "page_turn" }, Sounds(audio));
        sfx.StopAllAudio();
        Assert.Empty(Sounds(audio));

        SfxComponent component = new GameObject("Sfx").AddComponent<SfxComponent>();
        component.Setup(audio);
        component.m_sfxData.Add(new SfxData("page_turn") { Delay = 0.3f });
        component.Play();
        // With a 0.3 second delay, nothing plays at 0.2 seconds, and the sound has started by 0.35
        // seconds.
        EngineLoop.RunSeconds(0.2f);
        Assert.Empty(Sounds(audio));
        EngineLoop.RunSeconds(0.15f);
        Assert.Equal(new[] { "page_turn" }, Sounds(audio));
        // One toggle call both starts item_inventory and stops page_turn, which has m_shouldStop
        // set.
        new SfxToggleController(audio, new List<SfxToggleData>
        {
            new SfxToggleData { m_sfxData = new SfxData("item_inventory") },
            new SfxToggleData { m_sfxData = new SfxData("page_turn"), m_shouldStop = true },
        }).ToggleSfx();
        Assert.Equal(new[] { "item_inventory" }, Sounds(audio));

        audio.SetSfxVolume(0.3f);
        // The volume reaches every source, idle ones included, and is persisted as FxVolume.
        Assert.All(audio.m_sfxSources, s => Assert.Equal(0.3f, s.GetComponent<AudioSource>().volume));
        Assert.Equal(0.3f, engine.GetSystem<GamePersisters>().GetData<SettingsData>().FxVolume);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SoundPlaysItsCountThenFreesItsSourceAndFadeStopEndsIt()
    {
        TestGame.Fresh();
        AudioManager audio = Engine().GetSystem<AudioManager>();
        SfxManager sfx = audio.GetSfxManager();
        // Played twice: still sounding at 0.75 seconds, finished by 1.1 seconds, and every source
        // object is deactivated afterwards.
        sfx.PlaySound("page_turn", 2);
        EngineLoop.RunSeconds(0.75f);
        Assert.Equal(new[] { "page_turn" }, Sounds(audio));
        EngineLoop.RunSeconds(0.35f);
        Assert.Empty(Sounds(audio));
        Assert.All(audio.m_sfxSources, s => Assert.False(s.gameObject.activeSelf));
        sfx.PlaySound("page_turn", -1);
        EngineLoop.RunSeconds(2f);
        // The fade stop runs over 0.5 seconds. Halfway through, the sound still plays at a partial
        // volume, and 0.55 seconds after the call the source is inactive.
        sfx.StopAudioByName("page_turn", true, 0.5f);
        EngineLoop.RunSeconds(0.25f);
        // Index 0 is checked on the assumption that, with every source idle, the first source took
        // the looping sound.
        BaseSound source = audio.m_sfxSources[0];
        Assert.True(source.IsPlaying());
        Assert.InRange(source.GetComponent<AudioSource>().volume, 0.3f, 0.7f);
        EngineLoop.RunSeconds(0.3f);
        Assert.False(source.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ParticlesPlayStopReplayAndCamerasToggle()
    {
        TestGame.Fresh();
        GameEngine engine = Engine();
        ParticleManager particles = engine.GetSystem<ParticleManager>();
        particles.StopAll();
        particles.PlayParticle("FxMistTop1");
        Assert.True(particles.IsPlaying("FxMistTop1"));
        particles.StopParticle("FxMistTop1");
        Assert.False(particles.IsPlaying("FxMistTop1"));
        Assert.False(particles.GetParticleUnit("FxMistTop1").gameObject.activeSelf);
        particles.PlayParticle("FxMistTop1");
        // StopAll(true) stops the particle and keeps it listed for PlayPreviousActive, which
        // restarts it.
        particles.StopAll(true);
        Assert.False(particles.IsPlaying("FxMistTop1"));
        particles.PlayPreviousActive();
        Assert.True(particles.IsPlaying("FxMistTop1"));
        // Loading another scene stops the particle again.
        Load(1);
        Assert.False(particles.IsPlaying("FxMistTop1"));

        CameraManager cameras = engine.GetSystem<CameraManager>();
        cameras.ShowParticleCamera(false);
        // GameObject.Find only sees active objects, so hiding the camera makes it unfindable.
        Assert.False(GameObject.Find("ParticleCamera"));
        cameras.ShowParticleCamera(true);
        Assert.True(GameObject.Find("ParticleCamera"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TextureManagerFindsAtlasAndLooseSprites()
    {
        TestGame.Fresh();
        GameEngine engine = Engine();
        TextureManager textures = engine.GetSystem<TextureManager>();
        Sprite loose = Scenes.Picture("bag_open");
        textures.m_atlases = new[] { Resources.Load<Texture2D>("dialog_atlas") };
        textures.m_nonAtlases = new[] { loose };
        // InitSystem is called again after replacing both arrays, so its lookups are built from
        // these assets.
        textures.InitSystem(engine);
        Assert.Equal("dialog_atlas", textures.GetSprite("dialog_atlas").texture.name);
        // A loose sprite comes back as the same instance. Unknown and empty names give null rather
        // than throwing.
        Assert.Same(loose, textures.GetSprite("bag_open"));
        Assert.Null(textures.GetSprite("unknown"));
        Assert.Null(textures.GetSprite(""));
    }
}
