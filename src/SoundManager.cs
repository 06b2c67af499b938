/*
 * Plays background music and sound effects through two AudioSources: the music source on this
 * object and the effects source on its first child. The music and sound toggles are saved to
 * PlayerPrefs as 1 or 0 and mirrored on the settings panel. Turning music off sets the music
 * source's volume to 0 rather than stopping it. Awake must run before any play or toggle call,
 * since it looks up both sources.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
  public AudioClip upgradefx;
  public AudioClip upgradefinishfx;
  public AudioClip uiclickfx;
  public AudioClip uifailfx;
  public AudioClip uidaifx;
  public AudioClip uiotherfx;
  public AudioClip uinotiflcationfx;
  public AudioClip autofx;
  public AudioClip superfx;
  public AudioClip typeSound;
  public AudioClip enterSound;
  private AudioSource aui;
  private AudioSource auiSound;
  /// <summary>
  /// Both flags start true, and nothing in this class reads the saved PlayerPrefs values back.
  /// </summary>
  private bool playMusic = true;
  private bool playSound = true;

  void Awake() {
    aui = GetComponent<AudioSource>();
    // Effects use the first child's AudioSource, so this object needs at least one child with an
    // AudioSource.
    auiSound = transform.GetChild(0).GetComponent<AudioSource>();
  }

  public void setPlayMusic(bool b) {
    playMusic = b;
    PlayerPrefs.SetInt("playMusic", b ? 1 : 0);
    GameManager._instance.uim.uiSettingPanel.setMusicUI(b);
    // Muting lowers the volume to 0 instead of stopping the source, so the track keeps running and
    // is heard again at 0.75 when switched back on.
    aui.volume = b ? 0.75f : 0;
  }

  public void setPlaySound(bool b) {
    playSound = b;
    PlayerPrefs.SetInt("playSound", b ? 1 : 0);
    GameManager._instance.uim.uiSettingPanel.setSoundUI(b);
  }

  public void setTriggerMusic() {
    setPlayMusic(!playMusic);
  }

  public void setTriggerSound() {
    setPlaySound(!playSound);
  }

  public void playUpgradeSound(int i) {
    if (!playSound) return;
    if (i == 0) {
      auiSound.PlayOneShot(upgradefx);
    } else {
      auiSound.PlayOneShot(upgradefinishfx);
    }
  }

  public void playEffectSound(int i) {
    if (i == 0) {
      auiSound.PlayOneShot(autofx, 0.6f);
    } else {
      auiSound.PlayOneShot(superfx, 0.6f);
    }
  }

  public void playUISound(int i) {
    if (!playSound) return;
    switch (i) {
      case 0://click
        auiSound.PlayOneShot(uiclickfx);
        break;
      case 1://fail
        auiSound.PlayOneShot(uifailfx);
        break;
      case 2://dia
        auiSound.PlayOneShot(uidaifx);
        break;
      case 3://other
        // The "other" clip plays at a 0.15 volume scale, quieter than the rest.
        auiSound.PlayOneShot(uiotherfx, 0.15f);
        break;
      case 4://notification
        auiSound.PlayOneShot(uinotiflcationfx);
        break;
    }
  }

  public void playTypeSound(int i) {
    if (!playSound) return;
    if (i == 0) {
      // Typing clips play through the music source, so muting music by volume 0 also silences
      // them.
      aui.PlayOneShot(typeSound);
    } else {
      aui.PlayOneShot(enterSound);
    }
  }

  public void changeBgMusic(int version) {
    if (version < 0) {
      aui.Stop();
      return;
    }
    // Version is zero-based: version 0 loads "music/m1" and version 2 loads "music/m3".
    aui.clip = Resources.Load("music/m" + (version + 1)) as AudioClip;
    aui.Play();
  }
}
