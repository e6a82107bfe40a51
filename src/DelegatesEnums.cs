/*
 * Delegate types for parameterless actions and for true-or-false conditions and filters, some
 * generic.
 */
using UnityEngine;

public delegate void CoroutineAction();
public delegate bool CoroutineCondition();
public delegate bool CoroutineCondition<T>(T obj);
public delegate bool FilterHandler<T>(T item);
public delegate bool BaseCondition();
