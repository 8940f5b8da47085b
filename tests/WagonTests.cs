/*
 * Taps each wagon's gags by sending its message and waiting, then checks clips, positions,
 * particle emission, animator flags and the printed Sound lines. Most tests first move to the
 * wagon's place with GoTo. Several count Sound lines to show that a tap arriving while a gag plays
 * is dropped. The waits add up, so each assertion holds at the sum of the waits before it.
 */
using Xunit;

public class WagonTests : GameTest {
  const string locomotive = "The Game/Locomotive", buckets = "The Game/Buckets", desert = "The Game/Desert";
  const string meerkats = "The Game/Meerkats", water = "The Game/Water", monkeys = "The Game/Monkeys", peekaboo = "The Game/Peekaboo";

  /// <summary>
  /// Always issues a wait after the message, so the default of 0 still sends a zero wait command.
  /// </summary>
  static void Tap(string wagon, string message, float wait = 0) {
    Do("send " + wagon + " " + message, "wait " + wait);
  }

  [Fact]
  public void TheLocomotivePlaysItsGags() {
    foreach (string message in new[] { "HornTap", "LightTap", "LionTap", "SnakeTap", "ChimneyTap" }) {
      Tap(locomotive, message);
    }
    // All five taps land in the same instant; 0.3 s later each gag and its sound must have started
    // exactly once.
    Do("wait 0.3");
    Assert.Equal("Honk", Clip(locomotive + "/Horn Sound"));
    Assert.True(Active(locomotive + "/Light"));
    Assert.Equal("Roar", Clip(locomotive + "/Lion"));
    Assert.Equal("Hiss", Clip(locomotive + "/Snake"));
    foreach (string line in new[] { "Chimney", "Sound: soundHorn", "Sound: soundLight", "Sound: soundLion", "Sound: soundSnake" }) {
      Assert.Equal(1, Count(line));
    }
    // A second light tap turns the light off and plays its sound again; by 2.3 s the roar is back
    // to Idle.
    Tap(locomotive, "LightTap", 2);
    Assert.False(Active(locomotive + "/Light"));
    Assert.Equal(2, Count("Sound: soundLight"));
    Assert.Equal("Idle", Clip(locomotive + "/Lion"));
  }

  [Fact]
  public void TheHoodDropsAndLiftsOnceASecond() {
    // The taps come at 0 and 0.5 s. At 1.1 s the hood must still be down at -4.25, so the tap at
    // 0.5 s does not lift it. The tap at 1.1 s lifts it by 2.2 s.
    Tap(locomotive, "MotorTap", 0.5f);
    Tap(locomotive, "MotorTap", 0.6f);
    Near(-4.25f, Position(locomotive + "/Motor/Hood").y);
    Tap(locomotive, "MotorTap", 1.1f);
    Near(0, Position(locomotive + "/Motor/Hood").y);
  }

  [Fact]
  public void TheBucketsPlayTheirGagsOnceATime() {
    GoTo(1);
    Tap(buckets, "DumboTap", 0.3f);
    Assert.Equal("Sneeze", Clip(buckets + "/Dumbo"));
    Assert.False(Emits(buckets + "/Dumbo/Dust"));
    Tap(buckets, "ElephantTap", 0.3f);
    Assert.True(Emits(buckets + "/Dumbo/Dust"));
    Near(1.5f, Position(buckets + "/Bird 1").y);
    Tap(buckets, "HippoTap", 0.4f);
    Near(-41, Position(buckets + "/Bird 2").x);
    // The hippo and the elephant are tapped again while their gags still run; the single Sound
    // lines counted at the end show these taps are dropped.
    Tap(buckets, "HippoTap");
    Tap(buckets, "ElephantTap");
    Near(0.7f, Position(buckets + "/Hippo/Head").y);
    Assert.True(Emits(buckets + "/Elephant/Water"));
    Assert.Equal(1, Count("Sound: soundDumbo"));
    Do("wait 1");
    Assert.Equal("Idle", Clip(buckets + "/Dumbo"));
    Assert.False(Emits(buckets + "/Dumbo/Dust"));
    Do("wait 3");
    Near(0, Position(buckets + "/Hippo/Head").y);
    Near(0, Position(buckets + "/Bird 1").y);
    Near(-40, Position(buckets + "/Bird 2").x);
    Assert.Equal("Idle", Clip(buckets + "/Elephant"));
    foreach (string line in new[] { "Sound: soundHippo", "Sound: soundElephant", "Sound: soundBirds" }) {
      Assert.Equal(1, Count(line));
    }
  }

  [Fact]
  public void UnboughtTheDesertTakesNoTapFromAfarOrBehindTheLockedScreen() {
    // The first tap comes from place 0, the second from place 2, where the unbought locked screen
    // covers the desert; both are refused with the not on screen line.
    Tap(desert, "GiraffeTap");
    Do("swipe right", "wait 1.2", "swipe right", "wait 2");
    Tap(desert, "GiraffeTap", 1);
    Assert.Equal(0, Count("Giraffe"));
    Assert.Equal("Idle", Clip(desert + "/Giraffe/Head"));
    Assert.Equal(2, Count("The Game/Desert is not on screen"));
  }

  [Fact]
  public void TheGiraffeEatsTheLeavesAndTheOstrichHides() {
    GoTo(2);
    UnityEngine.Vector3 tongue = Position(desert + "/Giraffe/Tongue"), leaf = Position(desert + "/Leaf 2");
    Tap(desert, "GiraffeTap");
    Tap(desert, "OstrichTap", 0.85f);
    Assert.Equal(tongue, Position(desert + "/Leaf 2"));
    Near(0, Part(desert + "/Leaf 2").localScale.x);
    Assert.Equal("Eat", Clip(desert + "/Giraffe/Head"));
    // The leaf is at the tongue at 0.85 s. The ostrich is down at 1.15 s and the leaf is back at
    // 2.65 s. The leaf has regrown and the giraffe is idle at 3.25 s, and the ostrich is up at
    // 4.55 s.
    Do("wait 0.3");
    Assert.True(Bool(desert + "/Ostrich/Head", "Down"));
    Do("wait 1.5");
    Assert.Equal(leaf, Position(desert + "/Leaf 2"));
    Do("wait 0.6");
    Near(1, Part(desert + "/Leaf 2").localScale.x);
    Assert.Equal("Idle", Clip(desert + "/Giraffe/Head"));
    Assert.True(Bool(desert + "/Ostrich/Head", "Down"));
    Do("wait 1.3");
    Assert.False(Bool(desert + "/Ostrich/Head", "Down"));
  }

  [Fact]
  public void TheCobraRisesFromTheRightWaze() {
    GoTo(2);
    // At 3.1 s the lid is open and the cobra still down. The second tap closes the lid by 4.05 s,
    // and the third brings the cobra up at once; two cobra sounds are printed for the three taps.
    Tap(desert, "WazeRightTap", 3.1f);
    Assert.True(Bool(desert + "/Cobra/Waze - top", "Open"));
    Assert.False(Bool(desert + "/Cobra/Cobra", "Up"));
    Tap(desert, "WazeRightTap", 0.95f);
    Assert.False(Bool(desert + "/Cobra/Waze - top", "Open"));
    Tap(desert, "WazeRightTap");
    Assert.True(Bool(desert + "/Cobra/Cobra", "Up"));
    Assert.Equal(2, Count("Sound: soundCobra"));
  }

  [Fact]
  public void TheLeftWazePlaysBeesBalloonsAndThePullToggleInTurn() {
    GoTo(2);
    // The bees are up by 2.3 s and down again by 3.1 s. Balloon 3 has popped by 5.9 s, and the lid
    // is flipped to 179 degrees and raised 0.4 by 7.9 s.
    Tap(desert, "WazeLeftTap", 2.3f);
    Near(9.4f, Position(desert + "/Waze/Bees").y);
    Tap(desert, "WazeLeftTap", 0.8f);
    Near(0, Position(desert + "/Waze/Bees").y);
    Tap(desert, "WazeLeftTap", 2.8f);
    Assert.Equal("Pop", Clip(desert + "/Waze/Balloon 3"));
    Tap(desert, "WazeLeftTap", 1.5f);
    Tap(desert, "WazeLeftTap", 0.5f);
    Near(179, Rotation(desert + "/Waze/Waze - top"));
    Near(0.4f, Position(desert + "/Waze/Waze - top").y);
    Tap(desert, "WazeLeftTap", 1.1f);
    Tap(desert, "WazeLeftTap", 0.4f);
    Assert.Equal(1, Count("Sound: soundWaze"));
    Assert.Equal(2, Count("Sound: soundBees"));
  }

  [Fact]
  public void TheMeerkatsTalkAndTheSpiderDrops() {
    GoTo(3);
    Tap(meerkats, "MeerkatsTap");
    Tap(meerkats, "ParrotTap");
    // All three taps come at 0. At 1 s the meerkats are up and talking, at 2 s the spider is down
    // at -5 with its rope scaled to 25, and at 2.9 s the meerkats are back.
    Tap(meerkats, "SpiderTap", 1);
    Near(0.8f, Position(meerkats + "/Meerkat 1").y);
    Assert.Equal("Talk", Clip(meerkats + "/Meerkat 3"));
    Assert.Equal("Screech", Clip(meerkats + "/Parrot"));
    Assert.NotEqual(0, Rotation(meerkats + "/Meerkat 4 Arm"));
    Do("wait 1");
    Near(-5, Position(meerkats + "/Web/Spider").y);
    Near(25, Part(meerkats + "/Web/Rope").localScale.y);
    Do("wait 0.9");
    Near(0, Rotation(meerkats + "/Meerkat 4 Arm"));
    Near(0, Position(meerkats + "/Meerkat 1").y);
    Do("wait 1.6");
    Tap(meerkats, "SpiderTap", 0.6f);
    Near(0, Position(meerkats + "/Web/Spider").y);
    Near(1, Part(meerkats + "/Web/Rope").localScale.y);
    Assert.Equal(1, Count("Sound: soundMeerkats2"));
    Assert.Equal(1, Count("Sound: soundParrot"));
  }

  [Fact]
  public void TheMonkeysPlayTheirGags() {
    GoTo(5);
    Tap(monkeys, "BananasTap");
    Tap(monkeys, "LeopardTap");
    Tap(monkeys, "MonkeyTap");
    // All four taps come at 0. Banana 3 is up at 0.2 s and down at 1.2 s. The held banana shows at
    // 2.2 s and is gone at 2.8 s, and the tree banana is gone by 4.4 s, when the leopard is at x
    // -200.
    Tap(monkeys, "MonkeyBananaTap", 0.2f);
    Near(2, Position(monkeys + "/Box/Banana 3").y);
    Do("wait 1");
    Near(0, Position(monkeys + "/Box/Banana 3").y);
    Near(-4, Position(monkeys + "/Leopard").y);
    Assert.Equal("Laugh", Clip(monkeys + "/Swing/Flying monkey/Monkey/Body"));
    Do("wait 1");
    Assert.True(Active(monkeys + "/Banana Holder/Banana"));
    Do("wait 0.6");
    Assert.False(Active(monkeys + "/Banana Holder/Banana"));
    Assert.True(Active(monkeys + "/Banana On Tree"));
    Do("wait 1.6");
    Assert.False(Active(monkeys + "/Banana On Tree"));
    Near(-200, Position(monkeys + "/Leopard").x);
    Assert.Equal(1, Count("Sound: soundMonkey"));
  }

  [Fact]
  public void TheChameleonChangesColourThenCatchesTheFly() {
    GoTo(5);
    // The first tap sets Color 0, the second Idle and the third Catch, with the fly moved away.
    // After the fourth tap and a one-second wait, the fly is back where it started, and the fifth
    // tap sets Color 1.
    Tap(monkeys, "ChameleonTap");
    Assert.Equal("Color 0", Clip(monkeys + "/Chameleon"));
    Tap(monkeys, "ChameleonTap");
    Assert.Equal("Idle", Clip(monkeys + "/Chameleon"));
    UnityEngine.Vector3 fly = Position(monkeys + "/Fly");
    Tap(monkeys, "ChameleonTap", 0.5f);
    Assert.Equal("Catch", Clip(monkeys + "/Chameleon"));
    Assert.NotEqual(fly, Position(monkeys + "/Fly"));
    Tap(monkeys, "ChameleonTap", 1);
    Assert.Equal(fly, Position(monkeys + "/Fly"));
    Tap(monkeys, "ChameleonTap");
    Assert.Equal("Color 1", Clip(monkeys + "/Chameleon"));
  }

  [Fact]
  public void TheZebraAndTheAntelopeTakeTurns() {
    GoTo(6);
    // The first opening shows the zebra laughing, and the second tap closes sheet 3 by 2.3 s. The
    // next opening at 2.7 s shows the antelope, and the same zebra-open sound line is printed both
    // times.
    Tap(peekaboo, "SheetLeftTap", 0.5f);
    Assert.True(Active(peekaboo + "/Zebra"));
    Assert.False(Active(peekaboo + "/Antelope"));
    Assert.Equal("Laugh", Clip(peekaboo + "/Zebra"));
    Tap(peekaboo, "SheetLeftTap", 1.8f);
    Assert.False(Bool(peekaboo + "/Sheet 3", "Open"));
    Do("wait 0.4");
    Tap(peekaboo, "SheetLeftTap", 0.5f);
    Assert.True(Active(peekaboo + "/Antelope"));
    Assert.Equal("Snarl", Clip(peekaboo + "/Antelope"));
    Assert.Equal(2, Count("Sound: soundSheetZebraOpen"));
  }

  [Fact]
  public void TheCentreAndRightSheetsOpenOnTheRhinoAndTheGorilla() {
    GoTo(6);
    Tap(peekaboo, "SheetCenterTap");
    Tap(peekaboo, "SheetRightTap", 0.9f);
    Assert.True(Bool(peekaboo + "/Sheet 2", "Open"));
    Assert.Equal("Bang", Clip(peekaboo + "/Rhino"));
    Assert.Equal("Beat", Clip(peekaboo + "/Gorilla"));
    // At 0.9 s both sheets are open, and this centre tap closes them by 3.5 s. Over all six taps,
    // each sheet's open sound is expected exactly twice.
    Tap(peekaboo, "SheetCenterTap", 2.6f);
    Assert.False(Bool(peekaboo + "/Sheet 2", "Open"));
    Assert.Equal("Close", Clip(peekaboo + "/Sheet 1"));
    Tap(peekaboo, "SheetRightTap", 0.8f);
    Tap(peekaboo, "SheetCenterTap");
    Tap(peekaboo, "SheetRightTap");
    Assert.Equal(2, Count("Sound: soundSheetRhinoOpen"));
    Assert.Equal(2, Count("Sound: soundSheetGorillaOpen"));
  }

  [Fact]
  public void TheMillTurnsFasterAndTheFishJumps() {
    GoTo(4);
    // The mill's change is taken modulo 360 into 0..360, so crossing 0 degrees still reads right:
    // 300 per second before the tap and 8 per 60 Hz frame after it.
    float start = Rotation(water + "/Mill");
    Do("wait 1");
    Near(300, (Rotation(water + "/Mill") - start + 360) % 360);
    Tap(water, "MillTap", 0.4f);
    Assert.Equal("fish_0", Part(water + "/Fish").GetComponent<tk2dSprite>().CurrentSprite);
    Assert.True(Part(water + "/Fish").GetComponent<UnityEngine.MeshRenderer>().enabled);
    Do("wait 0.6");
    float mill = Rotation(water + "/Mill");
    Do("wait 0.0166667");
    Near(8, (mill - Rotation(water + "/Mill") + 360) % 360);
    Do("wait 2");
    // At 3 s the fish is down at -5.8 and splashing, and it is hidden by 3.2 s; the next jump, at
    // 5.1 s, uses the next sprite, fish_1.
    Near(-5.8f, Position(water + "/Fish").y);
    Assert.True(Emits(water + "/Fish Water"));
    Do("wait 0.2");
    Assert.False(Part(water + "/Fish").GetComponent<UnityEngine.MeshRenderer>().enabled);
    Do("wait 1.9");
    Tap(water, "MillTap");
    Assert.Equal("fish_1", Part(water + "/Fish").GetComponent<tk2dSprite>().CurrentSprite);
  }

  [Fact]
  public void TheCrocodileAndTheTurtleLockEachOther() {
    GoTo(4);
    // With the crocodile up at 0.3 s, the turtle tap plays Hide and leaves the turtle down. Later,
    // with the turtle up, the crocodile tap at 2.9 s is refused, and each sound is printed once.
    Tap(water, "CrocodileTap", 0.3f);
    Tap(water, "TurtleTap");
    Tap(water, "FlamingoTap", 0.3f);
    Near(1, Position(water + "/Crocodile").y);
    Assert.Equal("Hide", Clip(water + "/Turtle"));
    Assert.Equal("Sing", Clip(water + "/Flamingo 3"));
    Near(0, Position(water + "/Turtle").y);
    Do("wait 2");
    Near(0, Position(water + "/Crocodile").y);
    Tap(water, "TurtleTap", 0.3f);
    Tap(water, "CrocodileTap");
    Near(1, Position(water + "/Turtle").y);
    Do("wait 0.6");
    Assert.NotEqual(0, Rotation(water + "/Turtle"));
    Do("wait 0.3");
    Near(0, Rotation(water + "/Turtle"));
    Near(0, Position(water + "/Turtle").y);
    Assert.Equal(1, Count("Sound: soundCrocodile"));
    Assert.Equal(1, Count("Sound: soundTurtle"));
    Assert.Equal(1, Count("Sound: soundFlamengo"));
  }
}
