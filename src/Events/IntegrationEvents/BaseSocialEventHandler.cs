/*
 * Defines SocialCreateCallback, a void delegate that takes one BaseSocialAdapter argument.
 */
using UnityEngine;

namespace Events.IntegrationEvents
{
    public delegate void SocialCreateCallback(BaseSocialAdapter socialAdapter);
}
