/*
 * A task attached to a policy: its action, description, due date and whether it can be executed.
 */
using System;

namespace MiteDex.Models.InsuredPortal
{
    public class PolicyTask
    {
        public string Action { get; set; }

        public bool CanExecute { get; set; }

        public string Description { get; set; }

        public DateTime DueDate { get; set; }

        public int Id { get; set; }

    }
}
