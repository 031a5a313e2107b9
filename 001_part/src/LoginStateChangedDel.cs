/*
 * Declares a callback type that receives one flag for the logged-in state.
 */
using UnityEngine;


public delegate void LoginStateChangedDel(bool bLoggedIn);
