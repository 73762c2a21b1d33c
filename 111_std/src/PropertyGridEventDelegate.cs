/*
 * Wraps a native grid-presenter pointer, which the constructor stores exactly as passed; the class
 * has no other members.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace
#nullable enable
UIFrameworkInterop
{
    internal class PropertyGridEventDelegate
    {
        private unsafe IntPtr m_wpGridPresenter;

        public unsafe PropertyGridEventDelegate(IntPtr wpGridPresenter)
        {
            m_wpGridPresenter = wpGridPresenter;
        }
    }
}
