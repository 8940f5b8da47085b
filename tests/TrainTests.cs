/*
 * Measures how fast the locomotive's wheels and gears turn and how fast the parallax layers move,
 * and how chimney and wheel taps change that speed.
 */
using Xunit;

public class TrainTests : GameTest {
  const string wheel = "The Game/Locomotive/Wheel 1";

  float WheelSpeed() {
    float before = Rotation(wheel);
    Do("wait 0.0166667");
    // Gives the degrees turned in one 60 Hz frame. The angle falls, so before minus after is
    // taken, plus 360 modulo 360 so a wrap still reads right: 1 then 359 gives 2.
    return (before - Rotation(wheel) + 360) % 360;
  }

  [Fact]
  public void TheTrainRolls() {
    Do("wait 1");
    // 240 is 360 minus 120, which is 2 degrees a frame over 60 frames.
    Near(240, Rotation(wheel));
    Near(360 - 96, Rotation("The Game/Locomotive/Wheel Big 1"));
    Near(360 - 204, Rotation("The Game/Locomotive/Gear Small 1"));
    Near(108, Rotation("The Game/Locomotive/Gear Big 3"));
    Near(-307.2f / 90, Position("The Game/Parallax/Country").x);
    Do("wait 60");
    Near(-307.2f / 60 * 61 + 307.2f, Position("The Game/Parallax/Foreground").x);
  }

  [Fact]
  public void TheChimneySpeedsTheTrainUpForNineSeconds() {
    Do("send The Game ChimneyTap", "wait 1");
    Assert.True(Emits("The Game/Locomotive/Chimney/Smoke"));
    Near(6, WheelSpeed());
    Do("wait 9");
    Assert.False(Emits("The Game/Locomotive/Chimney/Smoke"));
    Do("wait 1");
    Near(2, WheelSpeed());
  }

  [Fact]
  public void TheWheelsBrakeForFiveSeconds() {
    Do("send The Game WheelsTap", "wait 1");
    Assert.Equal(1, Count("Sound: soundBrakes"));
    Near(0, WheelSpeed());
    Do("wait 6");
    Near(2, WheelSpeed());
  }

  [Fact]
  public void ATapWhileTheSpeedChangesChangesNoSpeed() {
    Do("send The Game ChimneyTap", "wait 0.5", "send The Game WheelsTap", "wait 1");
    Assert.Equal(0, Count("Sound: soundBrakes"));
    Near(6, WheelSpeed());
  }
}
