/*
 * Holds one pointer's screen position and id; the mouse pointer uses id -1.
 */
using UnityEngine;

public class Dedo {

   public Vector3 position;
   public int id;  

}
