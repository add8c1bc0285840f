/*
 * Base type for the ScriptableObject configs that ConfigModule loads and caches by type.
 */
using UnityEngine;

namespace H.Framework.Config
{
    public abstract class AbstractConfig : ScriptableObject
    {
    }
}
