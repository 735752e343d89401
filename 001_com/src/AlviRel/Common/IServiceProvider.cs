/*
 * Returns an instance of T; because T is covariant, a provider of a derived type can stand in for
 * one of its base type.
 */
using System;

namespace AlviRel.Common
{
    public interface IServiceProvider<out T>
    {
        T Get();
    }
}
