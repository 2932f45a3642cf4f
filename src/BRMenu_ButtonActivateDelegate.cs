/*
 * Declares a delegate type that takes one PLBottomRightMenuSubItemChoiceButton and returns
 * nothing.
 */
using UnityEngine;


public delegate void BRMenu_ButtonActivateDelegate(PLBottomRightMenuSubItemChoiceButton inBtn);
