/*
 * Class with only a constructor that does nothing.
 */
using UnityEngine;

public class Powers {

	public Powers () {
	
	}

}
