/*
 * Kinds of change to a user's catalog: save, remove, update or pull.
 */
using Zenvimex.Core.Authentication;

namespace Zenvimex.Core
{
    public enum UserCatalogChangeType
    {
        SAVE,
        REMOVE,
        UPDATE,
        PULL
    }
}
