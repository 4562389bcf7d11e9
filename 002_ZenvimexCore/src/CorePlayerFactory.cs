/*
 * Creates players for the base factory by resolving the requested runtime type from Mvx and
 * casting it to TPlayer.
 */
using MvvmCross.Platform;
using OBSAFEN.Core;

namespace Zenvimex.Core
{
   public class CorePlayerFactory : MELVOTRACoreAbstractPlayerFactory
   {
        public CorePlayerFactory (IXSUTrace log) : base(log) 
        {
            
        }

        protected override TPlayer ResolveType<TPlayer>(System.Type t)
        {
            return (TPlayer)Mvx.Resolve(t);
        }
   }
}
