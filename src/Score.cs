/*
 * Holds one shared points total, created on the first read of Instance.
 */
using UnityEngine.SceneManagement;

// use singleton
public class Score {

	private static Score _instance;

	public ulong Points { get; set; }
	public static Score Instance {

		get {

			if (_instance != null)
				return _instance;

			// The constructor stores the new object in _instance for later reads.
			return new Score ();
		}
	}

	Score() {

		_instance = this;
	}
}
