/*
 * Mixes the board field and then signals through the given callback.
 */
using System;

public interface IMixFieldController
{
    void MixField(Action callback);
}
