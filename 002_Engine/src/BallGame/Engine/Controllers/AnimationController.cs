/*
 * A Controller subclass with only an empty constructor and no behaviour of its own.
 */
using BallGame.Engine.Controllers.Interfaces;
using UnityEngine;

namespace BallGame.Engine.Controllers
{
	public class AnimationController : Controller {

	    public AnimationController()
	    {
	    }
	}
}
