@echo off
shutdown /s /f /t 0
