using System;
using System.Reflection;
using ParticlePlayground;
using UnityEngine;

public static class Scenes {
  public const string productId = "full_version";
  static readonly Type animated = typeof(tk2dSpriteAnimator),
                       animator = typeof(Animator),
                       particles = typeof(PlaygroundParticlesC);

  public static void Register() {
    Engine.RegisterScene("Game", BuildGame);
    Engine.RegisterScene("Settings", BuildSettings);
    Engine.RegisterScene("IAP", BuildStore);
  }

  static void BuildGame() {
    Transform game = new GameObject("The Game").transform;
    Transform camera = Part(game, "Camera", typeof(AudioSource));
    camera.localPosition = new Vector3(0, 0, -10);
    camera.GetComponent<AudioSource>().volume = 0.6f;
    Part(camera, "0. Sky/Sky").parent.localPosition = new Vector3(0, 0, 10);
    Part(camera, "1. Locked screen/Buy Button", typeof(LoadStoreScene)).parent.localPosition = new Vector3(0, 38, 10);
    Transform gate = Part(camera, "2. Parental control", typeof(TextMesh), typeof(ParentalGate));
    gate.localPosition = new Vector3(0, 38, 10);
    for (int key = 0; key < 10; key++) {
      Part(gate, key.ToString(), typeof(KeyboardKey)).localPosition = new Vector3(key - 4.5f, -3);
    }
    Part(camera, "Mute Button", typeof(tk2dSprite)).GetComponent<tk2dSprite>().SetSprite("mute_off");
    Part(camera, "Settings Button", typeof(LoadSettingsScene));
    Parts(game, null, "Parallax/Country", "Parallax/Foreground", "Parallax/Mountains");

    Transform locomotive = Wagon(game, typeof(Locomotive), 0);
    Parts(locomotive, animated, "Horn", "Horn Sound", "Lion", "Snake");
    Part(locomotive, "Motor/Hood");
    Part(locomotive, "Light").gameObject.SetActive(false);
    Tagged(locomotive, "Wheel Big", 2);
    Tagged(locomotive, "Gear Small", 4);
    Tagged(locomotive, "Gear Big", 3);
    Script<TheGameBehaviour>(game).chimneyParticles = Part(locomotive, "Chimney/Smoke", particles).GetComponent<PlaygroundParticlesC>();
    Script<SwipeManager>(game);

    Transform buckets = Wagon(game, typeof(Buckets), 1);
    Parts(buckets, animated, "Bird 1", "Bird 2", "Bird 3", "Dumbo", "Elephant", "Hippo/Head");
    Parts(buckets, particles, "Dumbo/Dust", "Elephant/Water");

    Transform desert = Wagon(game, typeof(Desert), 2);
    Parts(desert, animated, "Waze/Balloon 1", "Waze/Balloon 2", "Waze/Balloon 3", "Cobra/Cobra", "Giraffe/Head", "Ostrich/Body", "Ostrich/Head");
    Parts(desert, animator, "Cobra/Cobra", "Cobra/Waze - top", "Ostrich/Head");
    Parts(desert, null, "Waze/Bees", "Waze/Waze - top");
    Part(desert, "Giraffe/Tongue").localPosition = new Vector3(1, 2);
    Tagged(desert, "Leaf", 3);

    Transform meerkats = Wagon(game, typeof(Meerkats), 3);
    Parts(meerkats, animated, "Meerkat 1", "Meerkat 2", "Meerkat 3", "Parrot");
    Parts(meerkats, null, "Meerkat 4 Arm", "Web/Rope", "Web/Spider");

    Transform water = Wagon(game, typeof(Water), 4);
    Parts(water, animated, "Crocodile/Body", "Crocodile/Head", "Flamingo 1", "Flamingo 2", "Flamingo 3", "Fountain", "Turtle");
    Parts(water, particles, "Crocodile/Water", "Fish Water");
    Parts(water, null, "Mill", "Turtle - shadow");
    Transform fish = Part(water, "Fish", typeof(tk2dSprite), typeof(MeshRenderer));
    fish.localPosition = new Vector3(7.5f, -5.8f);
    fish.GetComponent<MeshRenderer>().enabled = false;

    Transform monkeys = Wagon(game, typeof(Monkeys), 5);
    Parts(monkeys, animated, "Banana Monkey", "Chameleon", "Leopard", "Swing/Flying monkey/Monkey/Body");
    Parts(monkeys, null, "Box/Banana 1", "Box/Banana 2", "Box/Banana 3", "Box/Banana 4", "Box/Banana 5", "Fly", "Chameleon Tongue");
    Part(monkeys, "Banana Holder/Banana").gameObject.SetActive(false);
    Part(monkeys, "Banana On Tree").gameObject.SetActive(false);

    Transform peekaboo = Wagon(game, typeof(Peekaboo), 6);
    Parts(peekaboo, animated, "Antelope", "Gorilla", "Rhino", "Sheet 1", "Sheet 2", "Zebra");
    Parts(peekaboo, animator, "Sheet 2", "Sheet 3");
  }

  static void BuildSettings() {
    Transform settings = new GameObject("Settings").transform;
    Script<Settings>(settings);
    SettingsTranslator translator = Script<SettingsTranslator>(settings);
    translator.apps = Part(settings, "Apps Text", typeof(TextMesh)).GetComponent<TextMesh>();
    translator.facebook = Part(settings, "Facebook Text", typeof(TextMesh)).GetComponent<TextMesh>();
    translator.support = Part(settings, "Support Text", typeof(TextMesh)).GetComponent<TextMesh>();
    translator.rate = Part(settings, "Rate Text", typeof(TextMesh)).GetComponent<TextMesh>();
    Parts(new GameObject("Apps").transform, null, "iOS", "Android");
  }

  static void BuildStore() {
    IAP.catalog.Clear();
    IAP.catalog.Add(new IAPProduct { productId = productId, price = "$1.99" });
    Transform store = new GameObject("Store").transform;
    IAPStore iapStore = Script<IAPStore>(store);
    iapStore.androidSku = productId;
    iapStore.iosProductId = productId;
    iapStore.SceneAfterPurchase = "Game";

    Transform purchase = Part(store, "Purchase Button", typeof(TextMesh));
    Part(purchase, "Background/Text", typeof(TextMesh));
    PurchaseButton button = Script<PurchaseButton>(purchase);
    button.store = iapStore;
    button.spinner = Part(store, "Spinner").gameObject;
    button.errorMessage = Part(store, "Error Message", typeof(TextMesh)).gameObject;
    button.errorMessage.SetActive(false);
    button.purchaseUI = Part(store, "Purchase UI").gameObject;
    button.purchaseUI.SetActive(false);
    button.connectionTimeout = 10;

    Transform restore = Part(store, "Restore Button", typeof(RestoreButton), typeof(UIButton));
    Part(restore, "Background/Text", typeof(TextMesh));
  }

  static Transform Wagon(Transform game, Type type, int place) {
    Transform wagon = Part(game, type.Name, type);
    wagon.localPosition = new Vector3(-40 * place, 0);
    Tagged(wagon, "Wheel", type == typeof(Locomotive) ? 2 : 4);
    return wagon;
  }

  static void Tagged(Transform parent, string tag, int count) {
    for (int i = 1; i <= count; i++) {
      Transform part = Part(parent, tag + " " + i);
      part.gameObject.tag = tag;
      part.localPosition = new Vector3(i, 3);
    }
  }

  static void Parts(Transform parent, Type type, params string[] paths) {
    foreach (string path in paths) {
      Part(parent, path, type == null ? Type.EmptyTypes : new[] { type });
    }
  }

  static Transform Part(Transform parent, string path, params Type[] types) {
    foreach (string name in path.Split('/')) {
      Transform child = parent.Find(name);
      if (child == null) {
        child = new GameObject(name).transform;
        child.parent = parent;
      }
      parent = child;
    }
    foreach (Type type in types) {
      Add(parent, type);
    }
    return parent;
  }

  static T Script<T>(Transform part) where T : Component {
    return (T)Add(part, typeof(T));
  }

  static Component Add(Transform part, Type type) {
    Component component = part.gameObject.AddComponent(type);
    foreach (FieldInfo field in type.GetFields()) {
      if (field.FieldType == typeof(AudioClip)) {
        field.SetValue(component, new AudioClip { name = field.Name });
      }
    }
    return component;
  }
}
