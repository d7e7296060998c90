/*
 * Groups the animation clips for each stance and movement direction, plus idle poses for pistol,
 * knife and gun, as serializable fields to assign in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class animations
{
    public AnimationClip jumpPose;
    public AnimationClip stayIdle;
    public AnimationClip crouchIdle;
    public AnimationClip proneIdle;
    public AnimationClip walkFront;
    public AnimationClip walkBack;
    public AnimationClip walkLeft;
    public AnimationClip walkRight;
    public AnimationClip runFront;
    public AnimationClip crouchFront;
    public AnimationClip crouchLeft;
    public AnimationClip crouchRight;
    public AnimationClip crouchBack;
    public AnimationClip proneFront;
    public AnimationClip proneLeft;
    public AnimationClip proneRight;
    public AnimationClip proneBack;
    public AnimationClip pistolIdle;
    public AnimationClip knifeIdle;
    public AnimationClip gunIdle;
   
}
