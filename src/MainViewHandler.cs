/*
 * Signature for a method that receives the main view and returns nothing.
 */
using System.Windows;
using PritaTia.Views;

public delegate void MainViewHandler(MainView view);
