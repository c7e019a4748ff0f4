/*
 * Applies one blast to every car tagged "Car" near the position, then shows a scaled, randomly
 * rotated explosion effect and plays its sound. Damage, radius and force are the global base
 * values times the given factors. The radius is multiplied again while the crash boost is active.
 */
using UnityEngine;

public class Explosion
{
	public static void CreateExplosion(Vector3 position, float explosionDamageFactor, float explosionRadiusFactor, float explosionForceFactor, int excludeInstanceId)
	{
    	float explosionDamage = Globals.Data.explosionPower * explosionDamageFactor;
    	float explosionRadius = Globals.Data.explosionRadius * explosionRadiusFactor;
    	float explosionForce  = Globals.Data.explosionForce * explosionForceFactor;
    	
    	if(Globals.IsBoostActive(BoostType.Crash))
    	{
    		explosionRadius *= PowerData.boostExplosive;
    	}
    	
    	Vector3 explosionPosition = position;
    	GameObject[] cars = GameObject.FindGameObjectsWithTag("Car");
    	foreach(GameObject car in cars)
    	{
      		if(car.GetInstanceID() == excludeInstanceId)
      		{
        		continue; // don't apply forces to something that just exploded
      		}
      
	    // The range test is per axis, so the area is a square of half-width explosionRadius rather
	    // than a circle. With radius 2, a car 1.9 away on both x and y is still hit.
	    float distance = Mathf.Abs(car.transform.position.x - explosionPosition.x);
	    if (distance < explosionRadius)
	    {
	      distance = Mathf.Abs(car.transform.position.y - explosionPosition.y);
	      if (distance < explosionRadius)
	      {
	        if(car.rigidbody)
	        {
	          car.GetComponent<Car>().ApplyExplosionDamage(explosionPosition, 
	            explosionDamage, explosionForce, explosionRadius);
	        }
	      }
	    }
	  }
	  GameObject go = VisualEffectManager.i.ShowAndPlayEZAnim(VisualEffectManager.EXPLOSION_1, explosionPosition, Quaternion.identity);
	  if(go != null)
	  {	 
	  	go.transform.Rotate(0,0,Random.Range(-90f,90f));
      	go.transform.localScale = Vector3.one * explosionRadius;
	  }
	  SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.explosion, 0.5f);
	}
}
