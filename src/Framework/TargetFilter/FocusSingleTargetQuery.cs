/*
 * A target query that ignores the candidate list and always returns the one Actor assigned in the
 * inspector or through Target, even if that actor is null, dead or not in sight.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework.Character;

namespace Framework.TargetFilter
{   
    public class FocusSingleTargetQuery : MonoBehaviour, ITargetQuery
    {
    #region Parameters

	    [SerializeField]
	    private Actor _target;
	    	    
    #endregion	    

	#region Properties
	    		
        public Actor Target
        {
	        get
	        {
		        return _target;
	        }
	        set
	        {
		        _target = value;
	        }
        }
    #endregion
     
    #region ITargetQuery
        
        public Actor GetTarget(List<Actor> targets)
        {
	        return _target;
        }
        
    #endregion
    }
}
