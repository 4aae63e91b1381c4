/*
 * Base process with no-op lifecycle methods; subclasses override them and may set _ignorePause to
 * keep updating during a pause.
 */
namespace PelveTec.Processes
{
	public class Process : IProcess
	{
		protected bool _ignorePause = false;
			
		public bool ignorePause
		{
			get { return _ignorePause; }
		}
		
		public Process ()
		{
		}
		
		public virtual void Initialize ()
		{
		}
		
		public virtual void Update ()
		{
    	}
		
		public virtual void Destroy ()
		{	
    	}
		
	}
}
