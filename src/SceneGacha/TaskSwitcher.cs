using System.Collections.Generic;

namespace SceneGacha
{
    /// <summary>
    /// Holds the screen's tasks; one of them (or none) is active. Switching leaves the active task, then enters the
    /// new one.
    /// </summary>
    public class TaskSwitcher
    {
        private List<Task> tasks = new List<Task>();
        private Task activeTask;

        public void AddTask(Task task)
        {
            tasks.Add(task);
        }

        /// <summary>
        /// Gives every task this switcher, through which it goes on to the next task.
        /// </summary>
        public void Initialize()
        {
            foreach (Task task in tasks)
            {
                task.Initialize(this);
            }
        }

        public T GetTask<T>() where T : Task
        {
            foreach (Task task in tasks)
            {
                if (task is T)
                {
                    return (T)task;
                }
            }
            return null;
        }

        public void SetActiveTask<T>() where T : Task
        {
            SetActiveTask(GetTask<T>());
        }

        /// <summary>
        /// Null leaves the active task and enters none.
        /// </summary>
        public void SetActiveTask(Task task)
        {
            if (activeTask != null)
            {
                activeTask.Leave();
            }
            activeTask = task;
            if (activeTask != null)
            {
                activeTask.Enter();
            }
        }
    }
}
