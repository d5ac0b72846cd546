/*
 * Exception type that forwards a caller-supplied message to Exception.
 */
using System;

namespace serverlib.Projects
{
    public class ProjectNameExistsException : Exception
    {
        public ProjectNameExistsException(string message) : base(message) { }
    }
}
