/*
 * Extends the PureMVC mediator with empty virtual enable, disable and per-frame hooks that
 * subclasses may override.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;

using UnityEngine;

public class Mediatorx:Mediator {
	public Mediatorx(string mediator, object obj) : base(mediator, obj) { }
	public Mediatorx() { }

	public virtual void OnEnable () {}
	public virtual void OnDisable () {}
	
	public virtual void Update() {}
	public virtual void FixUpdate() {}
	public virtual void LateUpdate() {}

}
