/*
 * Stores a serialized list of state names and plays states by name on the sibling Animator, which
 * RequireComponent guarantees is present.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimatorPlayer : MonoBehaviour
{
    [SerializeField]
    private List<string> states_;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Play(string stateName)
    {
        this.GetComponent<Animator>().Play(stateName);
    }

    public void StateClear()
    {
        states_.Clear();
    }

    public void AddState(string stateName)
    {
        states_.Add(stateName);
    }

    public void Each(Action<string> callback)
    {
        // The callback must not add or clear states, since changing a List during foreach throws.
        foreach (var state in states_)
        {
            callback(state);
        }
    }
}
