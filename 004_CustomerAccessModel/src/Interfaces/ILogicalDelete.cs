/*
 * Requires implementing entities to carry a Boolean Activo flag.
 */
using System;

namespace CustomerAccess.Model.Interfaces
{
    public interface ILogicalDelete
    {
        Boolean Activo { get; set; }
    }
}
