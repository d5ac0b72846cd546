@echo off
taskkill /f /im DormeRo.exe
start "" DormeRo.exe
