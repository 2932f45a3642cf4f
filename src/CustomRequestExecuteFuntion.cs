/*
 * Two void delegate types: one takes two ints, the other an int and a Vector3.
 */
using UnityEngine;

public delegate void CustomRequestExecuteFuntion(int data0, int data1);

public delegate void CustomRequestExecuteFuntion2(int data0, Vector3 data1);
