/*
 * Declares an empty SimpleCommand subclass that adds nothing to the PureMVC base command.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class Commandx:SimpleCommand{
}
