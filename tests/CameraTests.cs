/*
 * Drives the Game scene by swipes and sent messages, then checks where the camera, the locked
 * screen and the sky end up. The expected numbers show the camera stepping 40 units left per right
 * swipe, and the locked screen dropping from y 38 to 0 only at the third place. The sky steps 38.4
 * down per move. Every test starts from the fresh Game scene that the base class loads.
 */
using UnityEngine;
using Xunit;

public class CameraTests : GameTest {
  const string camera = "The Game/Camera", lockedScreen = "The Game/Camera/1. Locked screen";
  const string sky = "The Game/Camera/0. Sky/Sky", muteButton = "The Game/Camera/Mute Button";

  /// <summary>
  /// Reads the sprite name last set on the mute button's tk2dSprite, which is how these tests see
  /// the button's colour and mute state.
  /// </summary>
  static string Sprite() => Part(muteButton).GetComponent<tk2dSprite>().CurrentSprite;

  [Fact]
  public void SwipesMoveAlongTheTrainAndTheLockedScreenDropsAtPlaceTwo() {
    Do("swipe right", "swipe right", "wait 1.2");
    Near(-40, Position(camera).x);
    Near(38, Position(lockedScreen).y);
    Do("swipe right", "wait 2");
    Near(-80, Position(camera).x);
    Near(0, Position(lockedScreen).y);
    Do("swipe left", "wait 2");
    Near(-40, Position(camera).x);
    Near(38, Position(lockedScreen).y);
  }

  [Fact]
  public void SwipesPastTheEndsDoNothing() {
    Do("swipe left", "wait 1.2");
    Near(0, Position(camera).x);
    // Seven swipes from place 0 would reach -280 at 40 units each, so the expected -240 shows that
    // the last swipe is ignored at the end.
    for (int place = 1; place <= 7; place++) {
      Do("swipe right", "wait 2");
    }
    Near(-240, Position(camera).x);
  }

  [Fact]
  public void TheLockedScreenStaysUpInABoughtGame() {
    GoTo(2);
    Assert.Equal("Game", Application.loadedLevelName);
    Do("wait 1");
    Near(-80, Position(camera).x);
    Near(38, Position(lockedScreen).y);
  }

  [Fact]
  public void TheSkyMovesDownAndBackToTheTop() {
    Do("send The Game SkyTap", "send The Game SkyTap", "wait 2.6");
    Near(-38.4f, Position(sky).y);
    Do("send The Game SkyTap", "wait 2.6");
    Near(-76.8f, Position(sky).y);
    Assert.Equal("mute_off_white", Sprite());
    Do("send The Game SkyTap", "wait 1");
    Assert.Equal("mute_off", Sprite());
    Do("wait 1.6");
    Near(0, Position(sky).y);
  }

  [Fact]
  public void TheSkyWaitsForTheTrain() {
    Do("swipe right", "send The Game SkyTap", "wait 2.6");
    Near(0, Position(sky).y);
    Near(-40, Position(sky).x);
  }

  [Fact]
  public void MusicTogglesTheVolumeAndTheMuteButton() {
    Do("send The Game ToggleMusic");
    Assert.Equal(0, Part(camera).GetComponent<AudioSource>().volume);
    Assert.Equal("mute_on", Sprite());
    Do("send The Game ToggleMusic");
    Assert.Equal(0.6f, Part(camera).GetComponent<AudioSource>().volume);
    Assert.Equal("mute_off", Sprite());
  }

  [Fact]
  public void TheMuteButtonIsWhiteUnderTheSecondSky() {
    Do("send The Game SkyTap", "wait 2.6", "send The Game SkyTap", "wait 2.6", "send The Game ToggleMusic");
    Assert.Equal("mute_on_white", Sprite());
  }
}
