/*
 * Serializable plain class holding renderer, animator and related references; Start and Update are
 * empty.
 */
using UnityEngine;
using System;

[Serializable()]
public class RecordedDataItem {
    public Renderer renderer;
    public animationInterface animationInterface;
    public Animator Animator;
    public locationText locationText;

    public virtual void Start() {
    }

    public virtual void Update() {
    }
}
