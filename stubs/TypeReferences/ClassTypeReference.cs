// Stand-in for ClassTypeReference for Unity (TypeReferences): a serialized reference to a class.
using System;
using UnityEngine;

namespace TypeReferences
{
    /// <summary>
    /// Stores the type's name (assembly-qualified, or the full name for a type of this
    /// assembly). A reference with no type compares equal to null.
    /// </summary>
    [Serializable]
    public sealed class ClassTypeReference
    {
        [SerializeField]
        private string _classRef;

        private string _resolvedRef;
        private Type _type;

        public ClassTypeReference()
        {
        }

        public ClassTypeReference(Type type)
        {
            _classRef = type != null ? type.AssemblyQualifiedName : null;
        }

        public Type Type
        {
            get
            {
                if (_resolvedRef != _classRef)
                {
                    _resolvedRef = _classRef;
                    _type = string.IsNullOrEmpty(_classRef) ? null : Type.GetType(_classRef);
                }
                return _type;
            }
        }

        public static implicit operator Type(ClassTypeReference reference)
        {
            return (object)reference == null ? null : reference.Type;
        }

        public static bool operator ==(ClassTypeReference a, ClassTypeReference b)
        {
            Type typeA = a;
            Type typeB = b;
            return typeA == typeB;
        }

        public static bool operator !=(ClassTypeReference a, ClassTypeReference b)
        {
            return !(a == b);
        }
    }
}
