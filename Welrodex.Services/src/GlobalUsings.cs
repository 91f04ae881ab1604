// The MAUI essentials that SupportTicketService and WebViewHtmlService use (AppInfo, DeviceInfo, FileSystem),
// without MAUI's whole implicit set (its Page, Image, Email and Command clash with the content models).
global using Microsoft.Maui.ApplicationModel;
global using Microsoft.Maui.Devices;
global using Microsoft.Maui.Storage;
