namespace SceneGacha
{
    /// <summary>
    /// A step of the gacha screen, run by a TaskSwitcher: Enter when it becomes the active task, Leave when another
    /// one does.
    /// </summary>
    public abstract class Task
    {
        protected TaskSwitcher switcher;

        public void Initialize(TaskSwitcher switcher)
        {
            this.switcher = switcher;
        }

        public abstract void Enter();

        public virtual void Leave()
        {
        }
    }
}
