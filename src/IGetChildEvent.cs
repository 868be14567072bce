/*
 * Defines a single-method contract for handling an event identified only by its name.
 */
using UnityEngine;

public interface IGetChildEvent
{
    void execute(string eventName);
}
