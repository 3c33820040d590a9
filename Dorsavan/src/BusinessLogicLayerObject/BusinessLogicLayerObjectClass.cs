/*
 * Empty base class; deriving from MarshalByRefObject lets instances cross application domains by
 * reference.
 */
using System;

namespace Dorsavan.BusinessLogicLayerObject
{
    public class BusinessLogicLayerObjectClass : MarshalByRefObject
    {
        public BusinessLogicLayerObjectClass()
		{
        }
    }
}
