public class Train : GameBehaviour {
}
