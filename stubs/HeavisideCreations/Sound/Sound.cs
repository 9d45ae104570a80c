// Stand-in for the HeavisideCreations framework's sound contracts (the framework is not available here).
namespace HeavisideCreations.Sound;

public interface ISoundPlayer
{
    /// <summary>Plays the BGM at the address; a playing BGM fades out over changeFadeOutDuration first.</summary>
    void PlayBgm(string address, float changeFadeOutDuration = 1f);

    void StopBgm(float fadeDuration);

    void PlaySe(string id, float fadeDuration = 0f, bool isLoop = false);
}

/// <summary>The sounds menus play.</summary>
public interface IMenuSoundPlayer
{
    void PlayEnterSe();
    void PlayCancelSe();
    void PlayCursorSe();
    void PlayDecideSe();
    void PlayDeniedSe();
}

public interface ISound { }

/// <summary>The configured volume (0..1) of a user volume (0 .. SoundPlayerBase.ConfigurableVolumeControllerCount - 1).</summary>
public delegate float GetVolumeConfigCallback(int volumeIndex);
