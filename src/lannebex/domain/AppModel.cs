/*
 * Holds the current player, which is created with the model rather than left null.
 */
namespace lannebex.domain {
	public class AppModel {
		public NortevikPlayer CurrentPlayer = new NortevikPlayer();
	}
}
